using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.UE.ViewModel;

namespace Elvera.AddIn.Model.UE.View
{
    /// <summary>
    /// The overlay of the underlines: a borderless, transparent window that lets clicks through,
    /// kept over the Office window on each tick of the shared timer. It draws each correction at
    /// its place on screen: an underline as a line under the text, a highlight as a fill over it.
    /// </summary>
    internal class OverlayUnderlinesWindow : Form, IOverlayUnderlinesWindow
    {
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int UnderlineThickness = 2;

        private readonly IDisposable timerSubscription;
        private IOfficeWindow officeWindow;
        private IReadOnlyCollection<Correction> corrections = new Correction[0];
        private bool started;

        public OverlayUnderlinesWindow(IOfficeWindow officeWindow, IObservable<EventArgs> timerTick)
        {
            this.officeWindow = officeWindow;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Magenta;
            TransparencyKey = Color.Magenta;
            timerSubscription = timerTick.Subscribe(_ => FollowOfficeWindow());
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;
                createParams.ExStyle |= WS_EX_TRANSPARENT | WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
                return createParams;
            }
        }

        protected override bool ShowWithoutActivation => true;

        /// <summary>Follows another Office window (Outlook's inline response keeps one overlay).</summary>
        public void Reinitialize(IOfficeWindow officeWindow)
        {
            this.officeWindow = officeWindow;
            FollowOfficeWindow();
        }

        public void StartUE()
        {
            started = true;
            FollowOfficeWindow();
            Show();
        }

        public void StopUE()
        {
            started = false;
            Hide();
        }

        public void SetCorrections(IReadOnlyCollection<Correction> corrections)
        {
            this.corrections = corrections;
            Invalidate();
        }

        private void FollowOfficeWindow()
        {
            if (!started || IsDisposed)
                return;
            var bounds = new Rectangle(officeWindow.Left, officeWindow.Top, officeWindow.Width, officeWindow.Height);
            if (Bounds != bounds)
                Bounds = bounds;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var correction in corrections)
            {
                // Corrections are in screen coordinates; the window starts at its Location.
                var x = (float) correction.X - Left;
                var y = (float) correction.Y - Top;
                using (var brush = new SolidBrush(ColorOf(correction)))
                {
                    if (correction.Type == CorrectionType.Underline)
                        e.Graphics.FillRectangle(brush, x, y + (float) correction.Height - UnderlineThickness, (float) correction.Width, UnderlineThickness);
                    else
                        e.Graphics.FillRectangle(brush, x, y, (float) correction.Width, (float) correction.Height);
                }
            }
        }

        private static Color ColorOf(Correction correction)
        {
            var highlight = correction.Type == CorrectionType.Highlight;
            switch (correction.Color)
            {
                case CorrectionColor.Green: return highlight ? Color.FromArgb(214, 243, 230) : Color.FromArgb(21, 195, 154);
                case CorrectionColor.Yellow:
                case CorrectionColor.Delivery: return highlight ? Color.FromArgb(253, 241, 207) : Color.FromArgb(243, 185, 16);
                case CorrectionColor.Blue:
                case CorrectionColor.Clarity: return highlight ? Color.FromArgb(218, 230, 252) : Color.FromArgb(71, 135, 245);
                case CorrectionColor.Engagement: return highlight ? Color.FromArgb(214, 243, 230) : Color.FromArgb(21, 195, 154);
                case CorrectionColor.StyleGuide:
                case CorrectionColor.OutcomePlagiarism: return highlight ? Color.FromArgb(235, 224, 250) : Color.FromArgb(150, 90, 230);
                default: return highlight ? Color.FromArgb(252, 222, 225) : Color.FromArgb(235, 77, 93);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timerSubscription.Dispose();
            base.Dispose(disposing);
        }
    }
}
