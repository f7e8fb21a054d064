using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;

namespace Elvera.Auth
{
    /// <summary>
    /// Send {code} and {code_challenge} to the add-in
    /// </summary>
    public class OAuthPipeClient : IDisposable
    {
        /// <summary>
        /// Milliseconds per connect attempt.
        /// </summary>
        private const int _connectTimeout = 3000;
        private readonly NamedPipeClientStream pipeClient;

        public OAuthPipeClient(string codeChallenge)
        {
            // Write-only end that pairs with the server's read-only pipe. Anonymous impersonation
            // keeps the server from acting as this process's user.
            pipeClient = new NamedPipeClientStream(
                            ".",
                            OAuthHelper.GetPipeName(codeChallenge),
                            PipeDirection.Out,
                            PipeOptions.WriteThrough,
                            TokenImpersonationLevel.Anonymous);
        }

        /// <summary>
        /// Runs the action up to retryCount + 1 times with no pause, so 3 gives four attempts.
        /// Returns false only when every attempt threw.
        /// </summary>
        private bool Try(Action action, int retryCount = 3)
        {
            var isSucceed = false;

            var retry = 0;
            while (!isSucceed && retry++ <= retryCount)
            {
                try
                {
                    action.Invoke();
                    isSucceed = true;
                }
                catch
                {
                    // squash all exceptions.
                    // especially TimeoutException is never thrown even if timeout expires
                }
            }

            return isSucceed;
        }

        /// <summary>
        /// Notify the Add-in and transmit the {code} and {code_challenge} to verify we initiated
        /// this request
        /// </summary>
        public void TrySend(string code, string codeChallenge)
        {
            // Four connect attempts of 3000 ms each can block for about 12 seconds. The caller
            // learns nothing of either outcome.
            if (Try(() => pipeClient.Connect(_connectTimeout), 3))
            {
                Try(() =>
                {
                    // Disposing the writer also closes pipeClient, so one instance sends at most
                    // once.
                    using (var streamWriter = new StreamWriter(pipeClient))
                    {
                        streamWriter.AutoFlush = true;
                        // The server reads the code line first, then the challenge, so keep this
                        // order.
                        streamWriter.WriteLine(code);
                        streamWriter.WriteLine(codeChallenge);
                        streamWriter.Flush();
                    }
                }, 3);
            }
        }

        public void Dispose()
        {
            // Close and Dispose are guarded separately so a throw from one does not skip the
            // other.
            try
            {
                pipeClient?.Close();
            }
            catch
            {
                // squash all exceptions.
                // especially if not being connected, this class framework throws ObjectDisposed exception
            }

            try
            {
                pipeClient?.Dispose();
            }
            catch
            {
                // squash all exceptions.
                // especially if not being connected, this class framework throws ObjectDisposed exception
            }
        }
    }
}
