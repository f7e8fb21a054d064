/*
 * View model for an alert shown as a vertical bar beside its highlighted text. The bar rectangle
 * is built from the alert's scaled highlight rectangles and widened leftward by a fixed bar width
 * and sensitivity zone. Its height, minus room for a badge, decides whether only the badge shows.
 */
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Common.Utils.Commands;
using System.Windows;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.Linq;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    public class HighlightGroupVBarAlertViewModel : HighlightGroupAlertViewModel
    {
        internal const double MinVBarHeight = 60;
        internal const double BadgeHeightAdjustment = 26;
        private bool _supressSticker;
        private bool _isTeaserVisible = true;

        public HighlightGroupVBarAlertViewModel(RenderableAlert alert) : base(alert, false, false, false, false, true)
        {
        }

        public System.Windows.Documents.Inline StickerTitle => FormattingHelper.FormatCaption(Alert.Fields.MinicardTitle);

        [ComputedProperty(nameof(ScaledRectangles))]
        public Rect VBarRect => GetVBarRect(ScaledRectangles);

        [ComputedProperty(nameof(ScaledRectangles))]
        public double VBarHeight => Math.Max(0, VBarRect.Height - BadgeHeightAdjustment);

        [ComputedProperty(nameof(ScaledRectangles))]
        public bool HasOnlyBadgeVisible => VBarHeight < MinVBarHeight;

        public bool IsTeaserVisible
        {
            get => _isTeaserVisible;
            set => SetProperty(ref _isTeaserVisible, value);
        }

        public string MiniCardTitle => Alert.Fields.MinicardTitle;

        public bool SupressSticker
        {
            get => _supressSticker;
            set => SetProperty(ref _supressSticker, value);
        }

        public double VBarWidth => 4;
        public double VBarSensitivityZone => 30d;

        /// <summary>
        /// Raises change notifications for all three rectangle-derived properties whenever the
        /// rectangle set changes.
        /// </summary>
        protected override void OnRectangleCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            NotifyPropertyChanged(nameof(VBarRect));
            NotifyPropertyChanged(nameof(VBarHeight));
            NotifyPropertyChanged(nameof(HasOnlyBadgeVisible));
        }

        private Rect GetVBarRect(System.Collections.Generic.IList<Rect>? rects)
        {
            // Empty input gives Rect.Empty, whose height is negative infinity, so VBarHeight
            // becomes 0 and HasOnlyBadgeVisible is true.
            if (rects == null || rects.Count == 0)
                return Rect.Empty;

            var widthAndZone = VBarWidth + VBarSensitivityZone;
            // Despite the local names, the result is X = min Left - 34, Y = min Top, width = max
            // Right - X and height = max Bottom - min Top. Example: one rect with Left 100, Top
            // 50, Right 300 and Bottom 150 gives (66, 50, 234, 100), so VBarHeight is 74 and the
            // bar shows. A height of 80 gives 54, below 60, so only the badge shows.
            var left = rects.Min(r => r.Top);
            var right = rects.Min(r => r.Left) - widthAndZone;
            var bottom = rects.Max(r => r.Bottom) - left;
            var top = rects.Max(r => r.Right) - right;
            return new Rect(right, left, top, bottom);
        }
    }
}
