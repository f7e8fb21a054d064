/*
 * Declares how diagnostics code obtains a writer for trace files.
 */
namespace Elvera.Common.Diagnostics.Formats
{
    public interface ITraceFileWriterFactory
    {
        ITraceFileWriter CreateWriter();
    }
}
