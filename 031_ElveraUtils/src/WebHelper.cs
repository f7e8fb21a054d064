using System.Diagnostics;

namespace Elvera.Utils
{
    public class WebHelper
    {
        /// <summary>
        /// Opens the address in the user's default browser.
        /// </summary>
        public void OpenUrlInBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
