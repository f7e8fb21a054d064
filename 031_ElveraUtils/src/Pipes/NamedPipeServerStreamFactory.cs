using System.IO.Pipes;

namespace Elvera.Utils.Pipes
{
    /// <summary>
    /// Makes the pipe with every setting it is given, access rules included.
    /// </summary>
    public class NamedPipeServerStreamFactory : INamedPipeServerStreamFactory
    {
        public NamedPipeServerStream Create(
            string pipeName,
            PipeDirection direction,
            int maxNumberOfServerInstances,
            PipeTransmissionMode transmissionMode,
            PipeOptions options,
            int inBufferSize,
            int outBufferSize,
            PipeSecurity pipeSecurity)
        {
            return new NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances, transmissionMode, options, inBufferSize, outBufferSize, pipeSecurity);
        }
    }
}
