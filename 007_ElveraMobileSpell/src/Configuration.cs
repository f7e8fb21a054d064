/*
 * Wraps a native configuration handle: the constructor creates it from a model path and encryption
 * flag, setConfig forwards key/value pairs to it, and the finalizer destroys it.
 */
namespace Elvera.MobileSpell
{
    public class Configuration
    {
        internal System.IntPtr cfg = System.IntPtr.Zero;

        public Configuration(string modelPath, bool isEncrypted)
        {
            cfg = MSpellCInterOp.Configuration_Create(modelPath, isEncrypted);
        }

        ~Configuration()
        {
            if (cfg != System.IntPtr.Zero)
            {
                MSpellCInterOp.Configuration_Destroy(cfg);
            }
        }

        public bool setConfig(string key, string value)
        {
            return MSpellCInterOp.Configuration_Set(cfg, key, value);
        }
    }
}
