using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Utils.Pipes;
using NLog;

namespace Elvera.Auth
{
    /// <summary>
    /// NamedPipeServer wrapper for message-based interaction
    /// </summary>
    public class BramemexPipeServer : IDisposable
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Pipe buffer size
        /// </summary>
        private const Int32 _bufferSize = 512;

        /// <summary>
        /// NamedPipeServer instance, created by the injected factory
        /// </summary>
        private readonly NamedPipeServerStream _pipeServer;

        /// <summary>
        /// Creates the pipe server for the given code challenge
        /// </summary>
        public BramemexPipeServer(String codeChallenge, INamedPipeServerStreamFactory factory)
        {
            // Configure pipe access rule
            var PipeSecurity = new PipeSecurity();

            // Create pipe access rules
            var PipeAccessRule = new PipeAccessRule(
                    new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                    PipeAccessRights.ReadWrite,
                    AccessControlType.Allow);

            // Add to pipe security
            PipeSecurity.AddAccessRule(PipeAccessRule);

            // The pipe is inbound only, allows one instance and uses message mode, so a single
            // client connection delivers the codes. Only authenticated users get read/write access
            // under the security object built above.
            _pipeServer = factory.Create(
                    OAuthHelper.GetPipeName(codeChallenge),
                    PipeDirection.In,
                    1,
                    PipeTransmissionMode.Message,
                    PipeOptions.Asynchronous,
                    _bufferSize,
                    _bufferSize,
                    PipeSecurity
                    );
        }

        /// <summary>
        /// Read the bramemex codes (one per line) async from connected NamedPipeClient
        /// </summary>
        public async Task<OAuthCodes?> WaitForMessage() =>
            await WaitForMessage(CancellationToken.None);

        /// <summary>
        /// Same as WaitForMessage, but with cancellation token
        /// </summary>
        /// <param name="token">Token that will be canceled after timout</param>
        public async Task<OAuthCodes?> WaitForMessage(CancellationToken token)
        {
            try
            {
                // When the token is cancelled, this throws, and the catch below turns that into a
                // null result instead of rethrowing.
                await _pipeServer.WaitForConnectionAsync(token);
                using (var reader = new StreamReader(_pipeServer))
                {
                    string? authToken = null;
                    string? csrfToken = null;
                    
                    // The expected order is code, auth token, then an optional CSRF token. When
                    // the first line is null, the stream ended, so the other reads are skipped.
                    var bramemexCode = reader.ReadLine();
                    if (bramemexCode != null)
                    {
                        authToken = reader.ReadLine();
                        csrfToken = reader.ReadLine();
                    }

                    // A result needs both the code and the auth token. A missing CSRF line still
                    // produces codes, with csrfToken left null.
                    return bramemexCode != null && authToken != null
                        ? new OAuthCodes(bramemexCode, authToken, csrfToken)
                        : null;
                }
            }
            catch (Exception ex)
            {
                // Every failure (cancellation, a broken pipe, a read error) is only logged at
                // debug level. Callers cannot tell it apart from an empty message.
                _logger.Debug(ex, "Exception when retrieving bramemex tokens from the pipe server");
                return null;
            }
        }

        /// <summary>
        /// Dispose pipe
        /// </summary>
        public void Dispose()
        {
            _logger.Debug("BramemexPipeServer.Dispose");

            // Each call is wrapped on its own, so a throw from Close still lets Dispose run, and
            // Dispose never throws.
            try { _pipeServer.Close(); } catch { };
            try { _pipeServer.Dispose(); } catch { };
        }
    }
}
