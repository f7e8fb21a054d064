/*
 * Extension methods that switch a control's redrawing off and on by sending WM_SETREDRAW to its
 * window handle. Calls are meant to be paired around a batch of changes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elvera.AddIn.Connect.ActiveX
{
    internal static class DrawingControl
    {
        private const int WM_SETREDRAW = 0x000B;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        public static void SuspendDrawing(this Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeDrawing(this Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            // Changes made while redrawing was off were not painted, so a full repaint is forced.
            parent.Refresh();
        }
    }
}
