/*
 * Exposes only the encoded crash dump string that CrashDumpTarget produces.
 */
namespace Elvera.Logging.NLogImpl
{
    public interface ICrashDumpTarget
    {
        string AsEncodedString();
    }
}
