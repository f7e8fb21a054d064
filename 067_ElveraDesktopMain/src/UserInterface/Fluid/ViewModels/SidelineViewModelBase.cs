/*
 * View model for one sideline. It turns the scaled highlight rectangles into a bar rectangle
 * placed left of the text, and reads margin and width from the configuration provider for the
 * executable and domain given at construction. The size properties query the provider on every
 * read. Only VBarRect and VBarHeight are renotified when the rectangles change.
 */
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Editor;
using Elvera.UI.Common.Utils.Commands;
using System.Windows;
using System.Collections.Specialized;
using System;
using System.Linq;
using System.Collections.Generic;
using static LanguageExt.Prelude;
using LanguageExt;
using Elvera.Desktop.Core;
using VBarsConfiguration = Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration.IVBarsConfigurationProvider;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    public class SidelineViewModelBase : CustomHighlightGroupViewModel
    {
        private string _exe;
        private string _domain;
        private VBarsConfiguration _configuration;
        private const double MinVBarHeight = 25;
        private bool _isVisible;
        private bool _isSidelineHovered;

        public SidelineViewModelBase(SidelineHighlightSource source, string exe, string domain, VBarsConfiguration configuration) : base(source)
        {
            _exe = exe;
            _domain = domain;
            _configuration = configuration;

            _isVisible = true;
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public bool IsSidelineHovered
        {
            get => _isSidelineHovered;
            set => SetProperty(ref _isSidelineHovered, value);
        }

        /// <summary>
        /// A plain auto-property that raises no change notification.
        /// </summary>
        public bool IsDebugVBarBorderVisible { get; set; }

        [ComputedProperty(nameof(ScaledRectangles))]
        public Rect VBarRect => GetVBarRect(ScaledRectangles);

        /// <summary>
        /// Never below 25. An empty rectangle set gives Rect.Empty, whose negative-infinite height
        /// yields 25.
        /// </summary>
        [ComputedProperty(nameof(ScaledRectangles))]
        public double VBarHeight => Math.Max(MinVBarHeight, VBarRect.Height);

        public Thickness VBarMargin => new Thickness(_configuration.LeftVBarMargin(_exe, _domain), 0, 0, 0);
        public double VBarWidth => _configuration.VBarWidth(_exe, _domain);
        /// <summary>
        /// Three units wider than the bar itself; a width of 17 gives 20.
        /// </summary>
        public double VBarSensitivityZone => VBarWidth + 3;
        public double VBarTotalWidth => VBarRect.Width + VBarSensitivityZone;

        /// <summary>
        /// The cast throws InvalidCastException if Source is not a SidelineHighlightSource.
        /// </summary>
        public Elvera.Common.Data.Range Range => ((SidelineHighlightSource)Source).Range;

        protected override void OnRectangleCollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
        {
            NotifyPropertyChanged(nameof(VBarRect));
            NotifyPropertyChanged(nameof(VBarHeight));
        }

        private Rect GetVBarRect(System.Collections.Generic.IList<Rect>? rects)
        {
            if (rects == null || rects.Count == 0)
                return Rect.Empty;

            // widthAndZone is twice the bar width plus 3. Example: width 17, margin 0 and one rect
            // with Left 100, Top 50, Right 300 and Bottom 90 give X = 100 - 37 = 63, Y = 50, width
            // 237 and height 40. Each value is clamped at 0, and the configured left margin is
            // subtracted from the width.
            var widthAndZone = VBarWidth + VBarSensitivityZone;
            var left = Math.Max(0, rects.Min(r => r.Top));
            var right = Math.Max(0, rects.Min(r => r.Left) - widthAndZone);
            var bottom = Math.Max(0, rects.Max(r => r.Bottom) - left);
            var top = Math.Max(0, rects.Max(r => r.Right) - right - _configuration.LeftVBarMargin(_exe, _domain));
            return new Rect(right, left, top, bottom);
        }
    }
}
