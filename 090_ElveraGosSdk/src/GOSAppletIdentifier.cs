/*
 * Wraps an applet's raw identifier string; the registry uses it as a dictionary key.
 */
namespace Elvera.Gos.Sdk
{
    public struct GOSAppletIdentifier
    {
        public string RawValue { get; }

        public GOSAppletIdentifier(string rawValue)
        {
            RawValue = rawValue;
        }
    }
}
