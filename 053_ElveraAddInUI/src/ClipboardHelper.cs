using System.Runtime.InteropServices;
using System.Windows;
using Elvera.Logging;

namespace Elvera.AddIn.UI
{
    /// <summary>
    /// Puts text on the clipboard for the cards' copy buttons. Another program may hold the
    /// clipboard open: the copy is then dropped and logged.
    /// </summary>
    public static class ClipboardHelper
    {
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger(typeof(ClipboardHelper));

        public static void SetText(string text)
        {
            try
            {
                Clipboard.SetText(text);
            }
            catch (COMException ex)
            {
                Log.WarnException("Can't set the clipboard text", ex);
            }
        }
    }
}
