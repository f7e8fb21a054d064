using System.IO.Pipes;

namespace Elvera.Utils.Pipes
{
    /// <summary>
    /// Makes the server end of a named pipe.
    /// </summary>
    public interface INamedPipeServerStreamFactory
    {
        NamedPipeServerStream Create(
            string pipeName,
            PipeDirection direction,
            int maxNumberOfServerInstances,
            PipeTransmissionMode transmissionMode,
            PipeOptions options,
            int inBufferSize,
            int outBufferSize,
            PipeSecurity pipeSecurity);
    }
}
