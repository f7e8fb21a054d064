using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Elvera.Env.Utils.Clipboards
{
    /// <summary>
    /// The system clipboard, used from a thread of its own in the single-threaded apartment that
    /// the clipboard requires.
    /// </summary>
    public class Clipboard : IClipboard
    {
        public bool CopyTextToClipboard(string text)
        {
            var copied = false;
            RunOnStaThread(() =>
            {
                try
                {
                    System.Windows.Forms.Clipboard.SetText(text ?? "");
                    copied = true;
                }
                catch (ExternalException)
                {
                }
            });
            return copied;
        }

        public void SetDataObject(object data, bool copy) =>
            RunOnStaThread(() => System.Windows.Forms.Clipboard.SetDataObject(data, copy));

        private static void RunOnStaThread(Action action)
        {
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                action();
                return;
            }

            var thread = new Thread(() => action());
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }
    }
}
