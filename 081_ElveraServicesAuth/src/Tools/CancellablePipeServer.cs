/*
 * Wraps a named-pipe server that waits for OAuth codes, so that disposal can stop the wait. The
 * constructor creates a cancellation source and the server for the given code challenge.
 * WaitForMessage passes the source's token to the server, and Dispose cancels that token before
 * disposing both objects. A repeated Dispose does nothing, and waiting after disposal throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Auth;
using Elvera.Utils.Pipes;

namespace Elvera.Services.Auth.Tools
{
    public class CancellablePipeServer : IDisposable
    {
        private readonly BramemexPipeServer _oauthServer;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private bool _isDisposed;

        public CancellablePipeServer(string codeChallenge, INamedPipeServerStreamFactory factory)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _oauthServer = new BramemexPipeServer(codeChallenge, factory);
        }

        public void Dispose()
        {
            if (!_isDisposed)
            {
                // The flag is set first so that a second Dispose call skips the cancel and the
                // dispose calls.
                _isDisposed = true;
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _oauthServer?.Dispose();
            }
        }

        public async Task<OAuthCodes?> WaitForMessage()
        {
            if (_isDisposed)
                throw new ObjectDisposedException(nameof(CancellablePipeServer));

            return await _oauthServer.WaitForMessage(_cancellationTokenSource.Token);
        }
    }
}
