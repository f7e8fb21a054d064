using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace Elvera.Auth
{
    /// <summary>
    /// Receive {code} and {code_challenge} from the Custom URL handler
    /// </summary>
    public class OAuthPipeServer : IDisposable
    {
        private const int _bufferSize = 512;

        private readonly NamedPipeServerStream pipeServer;

        public OAuthPipeServer(string codeChallenge)
        {
            // allow authenticated users to communicate over this pipe
            var pipeSecurity = new PipeSecurity();
            var rule = new PipeAccessRule(
                new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                PipeAccessRights.ReadWrite,
                AccessControlType.Allow);
            pipeSecurity.AddAccessRule(rule);

            // Off Windows (Mono) a named pipe takes neither message mode nor access rules: there it
            // is a byte stream with the platform's access; the handler's lines read the same.
            var onWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            // Only one server instance is allowed, so another server for the same challenge cannot
            // open this name while this one lives. Asynchronous is what lets
            // WaitForConnectionAsync honour the token.
            pipeServer = new NamedPipeServerStream(
                                OAuthHelper.GetPipeName(codeChallenge),
                                PipeDirection.In,
                                1,
                                onWindows ? PipeTransmissionMode.Message : PipeTransmissionMode.Byte,
                                PipeOptions.Asynchronous,
                                _bufferSize,
                                _bufferSize,
                                onWindows ? pipeSecurity : null);
        }

        /// <summary>
        /// No cancellation, so this ends only on a connection or a failure.
        /// </summary>
        public async Task<OAuthCodes?> WaitForMessage()
        {
            return await WaitForMessage(CancellationToken.None);
        }

        /// <summary>
        /// Receive {code} and {code_challenge} from the custom URL handler
        /// </summary>
        /// <remarks>
        /// We also use the {code_challenge} to confirm this message was initiated from the add-in
        /// </remarks>
        public async Task<OAuthCodes?> WaitForMessage(CancellationToken token)
        {
            // Cancellation, a broken pipe and read errors all end as null. Callers cannot tell a
            // timeout from bad input.
            try
            {
                await pipeServer.WaitForConnectionAsync(token);
                // Disposing the reader closes pipeServer, so each instance takes one message.
                using (var streamReader = new StreamReader(pipeServer))
                {
                    string codeChallenge = null;

                    // Expects the code, then the challenge, one per line. A stream that ends
                    // sooner gives null, an empty line is still accepted, and any further lines
                    // are ignored.
                    var codeLine = streamReader.ReadLine();
                    if (codeLine != null)
                    {
                        codeChallenge = streamReader.ReadLine();
                    }

                    // AuthAction stays null here. The challenge is returned as received, and
                    // matching it against this pipe's challenge is up to the caller.
                    return (codeLine != null && codeChallenge != null) ? new OAuthCodes(codeLine, codeChallenge) as OAuthCodes? : null;
                }
            }
            catch
            {
                // squash all exceptions.
                // especially if WaitForMessage timeout expires, framework throws ObjectDisposed exception
            }

            return null;
        }

        /// <summary>
        /// Close and Dispose are guarded apart, so each runs even if the other throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                pipeServer.Close();
            }
            catch
            {
                // squash all exceptions.
                // especially if not being connected, this class framework throws ObjectDisposed exception
            }

            try
            {
                pipeServer.Dispose();
            }
            catch
            {
                // squash all exceptions.
                // especially if not being connected, this class framework throws ObjectDisposed exception
            }
        }
    }
}
