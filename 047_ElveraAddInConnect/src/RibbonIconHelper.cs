using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Extensions;
using Elvera.Logging;
using stdole;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// Draws the ribbon buttons' images at the desktop's DPI: a glyph on a coloured tile, with the
    /// button's counter (alerts left, muted alerts, plagiarism %) in a badge and an exclamation mark
    /// when an update or upgrade waits. Images from the web (the organisation's logo, the tone's
    /// emoji) are fetched once; the ribbon is invalidated when one arrives.
    /// </summary>
    public class RibbonIconHelper
    {
        private const int BaseSize = 32;

        private static readonly Color Brand = Color.FromArgb(21, 195, 154);
        private static readonly Color Premium = Color.FromArgb(255, 179, 0);
        private static readonly Color Neutral = Color.FromArgb(110, 110, 110);
        private static readonly Color Disabled = Color.FromArgb(190, 190, 190);
        private static readonly Color Alert = Color.FromArgb(226, 59, 59);

        private readonly ILoggerEx log;
        private readonly float scale;
        private readonly ConcurrentDictionary<string, Task<Image>> webImages = new ConcurrentDictionary<string, Task<Image>>();

        public RibbonIconHelper(IDesktopDPIProvider desktopDpiProvider, ILoggerEx log)
        {
            this.log = log;
            var dpi = Math.Max(desktopDpiProvider.DesktopDPI.X, desktopDpiProvider.DesktopDPI.Y);
            scale = dpi > 0 ? dpi / 96f : 1f;
        }

        public Picture RenderRibbonSettingsButtonIcon(string exclMarkReminder) => Render("⚙", Neutral, null, exclMarkReminder != null);

        public Picture RenderRibbonStartingStateButtonIcon() => Render("…", Disabled, null, false);

        public Picture RenderRibbonEnableToggleButtonIcon(bool isConfidentialSmall, string summaryDisplay, bool isConfidentialDocument) =>
            Render(isConfidentialDocument ? "🔒" : "E", isConfidentialDocument ? Neutral : Brand, summaryDisplay == null ? null : summaryDisplay + (isConfidentialDocument ? string.Empty : "+"), false);

        public Picture RenderRibbonAboutButtonIcon() => Render("i", Neutral, null, false);

        public Picture RenderRibbonLogInButtonIcon() => Render("→", Neutral, null, false);

        public Picture RenderRibbonAllIssuesButtonIcon(string reminderCounter, bool exclMarkReminder) => Render("✓", Brand, reminderCounter, exclMarkReminder);

        public Picture RenderRibbonCheckOutcomeButtonIcon(string tag, string counter, bool enabled, bool exclMarkReminder) =>
            Render(Initial(tag), enabled ? Brand : Disabled, counter, exclMarkReminder);

        public Picture RenderRibbonCheckOutcomeButtonFreemiumIcon(string tag, string counter, bool enabled) =>
            Render(Initial(tag), enabled ? Premium : Disabled, counter, false);

        public Picture RenderRibbonStyleGuideButtonUrlIcon(string logoUrl, string counter, bool isFreemiumIcon, bool enabled, bool exclMarkReminder, Action invalidate) =>
            RenderWebImage(logoUrl, invalidate, "S", isFreemiumIcon ? Premium : enabled ? Brand : Disabled, counter, exclMarkReminder);

        public Picture RenderRibbonToneDetectorButtonUrlIcon(Uri emojiIconUri, bool isOffBrandTone, Action invalidate) =>
            RenderWebImage(emojiIconUri?.AbsoluteUri, invalidate, "☺", isOffBrandTone ? Alert : Brand, null, isOffBrandTone);

        public Picture RenderRibbonToneDetectorDisabledIcon() => Render("☺", Disabled, null, false);

        public Picture RenderRibbonTourButtonIcon() => Render("?", Neutral, null, false);

        public Picture RenderRibbonSupportButtonIcon() => Render("✉", Neutral, null, false);

        public Picture RenderRibbonGoalsButtonIcon() => Render("◎", Brand, null, false);

        public Picture RenderRibbonProofitButtonIcon(bool isFreemium) => Render("P", isFreemium ? Premium : Brand, null, false);

        public Picture RenderRibbonMutedAlertsButtonIcon(string mutedCounter, bool exclMarkReminder) => Render("M", Brand, mutedCounter, exclMarkReminder);

        public Picture RenderRibbonMutedAlertsButtonFreemiumIcon(bool exclMarkReminder) => Render("M", Premium, null, exclMarkReminder);

        private static string Initial(string tag) => string.IsNullOrEmpty(tag) ? "?" : tag.Substring(0, 1).ToUpperInvariant();

        private Picture RenderWebImage(string url, Action invalidate, string glyph, Color color, string counter, bool exclMark)
        {
            if (string.IsNullOrEmpty(url))
            {
                return Render(glyph, color, counter, exclMark);
            }

            var image = webImages.GetOrAdd(url, u => Task.Run(() => Download(u)).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    log.WarnException("Couldn't load the ribbon image " + u, t.Exception);
                }

                invalidate?.Invoke();
                return t.IsFaulted ? null : t.Result;
            }));
            return image.IsCompleted && image.Result != null
                ? Render(image.Result, counter, exclMark)
                : Render(glyph, color, counter, exclMark);
        }

        private static Image Download(string url)
        {
            using (var client = new WebClient())
            using (var stream = new MemoryStream(client.DownloadData(url)))
            {
                return new Bitmap(Image.FromStream(stream));
            }
        }

        private Picture Render(string glyph, Color color, string counter, bool exclMark) =>
            Draw((g, size) =>
            {
                using (var tile = RoundedRectangle(new RectangleF(1, 1, size - 2, size - 2), size / 6f))
                using (var brush = new SolidBrush(color))
                {
                    g.FillPath(brush, tile);
                }

                DrawCentred(g, glyph, new RectangleF(0, 0, size, size), size * 0.45f, Color.White);
            }, counter, exclMark);

        private Picture Render(Image image, string counter, bool exclMark) =>
            Draw((g, size) => g.DrawImage(image, new Rectangle(0, 0, size, size)), counter, exclMark);

        private Picture Draw(Action<Graphics, int> drawBase, string counter, bool exclMark)
        {
            var size = (int)Math.Round(BaseSize * scale);
            using (var bitmap = new Bitmap(size, size))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);
                    drawBase(g, size);

                    if (!string.IsNullOrEmpty(counter))
                    {
                        var badge = new RectangleF(size * 0.4f, size * 0.6f, size * 0.6f, size * 0.4f);
                        using (var path = RoundedRectangle(badge, badge.Height / 2))
                        using (var brush = new SolidBrush(Alert))
                        {
                            g.FillPath(brush, path);
                        }

                        DrawCentred(g, counter, badge, badge.Height * 0.6f, Color.White);
                    }

                    if (exclMark)
                    {
                        var mark = new RectangleF(size * 0.65f, 0, size * 0.35f, size * 0.35f);
                        using (var brush = new SolidBrush(Premium))
                        {
                            g.FillEllipse(brush, mark);
                        }

                        DrawCentred(g, "!", mark, mark.Height * 0.7f, Color.White);
                    }
                }

                return ImageToIPictureConverter.Convert(bitmap);
            }
        }

        private static void DrawCentred(Graphics g, string text, RectangleF area, float emSize, Color color)
        {
            using (var font = new System.Drawing.Font(FontFamily.GenericSansSerif, Math.Max(emSize, 1f), FontStyle.Bold, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(color))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(text, font, brush, area, format);
            }
        }

        private static GraphicsPath RoundedRectangle(RectangleF r, float radius)
        {
            var d = radius * 2;
            var path = new GraphicsPath();
            path.AddArc(r.X, r.Y, d, d, 180, 90);
            path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
