/*
 * Carries out the two process actions the recovery service needs: launching an executable with an
 * argument string through the shell, and ending the current process.
 */
using System;

namespace Elvera.Desktop.Services.ApplicationRecovery
{
    public class RestartApplicationHandler : IRestartApplicationHandler
    {
        public void StartNewApplication(string fileName, string arguments)
        {
            var startInfo = new System.Diagnostics.ProcessStartInfo(fileName)
            {
                Arguments        = arguments,
                UseShellExecute  = true,
            };

            System.Diagnostics.Process.Start(startInfo);
        }

        public void ShutdownApplication()
        {
            // Ends the process at once with exit code 0, so no code after this call runs.
            Environment.Exit(0);
        }
    }

    public interface IRestartApplicationHandler
    {
        void StartNewApplication(string fileName, string arguments);
        void ShutdownApplication();
    }
}
