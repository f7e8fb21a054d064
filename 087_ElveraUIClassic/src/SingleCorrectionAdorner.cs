/*
 * Draws a highlight over a corrected inline in a text document, with a small labelled tab above
 * its first line and a rounded outline around each line the inline covers. The constructor records
 * the part of the adorned element that is visible inside its nearest enclosing ScrollViewer, if
 * there is one, and builds an "Undo …" automation help text from the group's inlines. On each
 * render, GetVisualRectsFor splits the inline into one rectangle per visual line and clips them to
 * that visible area. OnRender then draws the tab and outlines from those rectangles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Elvera.Common.Logging;
using Elvera.DesignSystem.Core;
using Elvera.Desktop.Attachment.Utils;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Classic.Properties;
using Elvera.UI.Classic.TouchTypist;
using Elvera.UI.Common.Utils;
using Elvera.Utils;
using LanguageExt;
using Typography = Elvera.DesignSystem.Core.Typography;
namespace Elvera.UI.Classic
{
    public class SingleCorrectionAdorner : Adorner
    {
        private static readonly AccessibilityTextGenerator AccessibilityTextGenerator = new AccessibilityTextGenerator();
        /// <summary>
        /// Set once in the constructor, so a later scroll does not update it. When there is no
        /// ScrollViewer ancestor, line rectangles are not clipped.
        /// </summary>
        private readonly Option<Rect> _maybeVisibleRect;
        private readonly FontFamily _fontFamily = Application.Current.Resources["InterFontFamily"] as FontFamily;
        private static readonly ILogger _logger = LoggingManager.GetLogger<SingleCorrectionAdorner>();

        public SingleCorrectionAdorner(UIElement adornedElement, CorrectionGroup correctionGroup) : base(adornedElement) {
            CorrectionGroup = correctionGroup;
            // The adorner only draws and never takes mouse input, so clicks reach the text
            // underneath.
            IsHitTestVisible = false;

            var maybeScrollViewer = VisualTreeTraverser.FindAncestor<ScrollViewer>(adornedElement);
            _maybeVisibleRect = maybeScrollViewer.Map(scroll => GetScrollableElementVisibleRect(adornedElement, scroll));

            var correctionsDescription = string.Join(" ", correctionGroup.Inlines.Map(inline =>
                AccessibilityTextGenerator.GenerateAccessibilityText(inline.ContentStart, inline.ContentEnd, inline)));
            AutomationProperties.SetHelpText(this, "Undo " + correctionsDescription);
        }

        public Inline CorrectionGroup { get; init; }

        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);

            var rects = GetVisualRectsFor(CorrectionGroup, _maybeVisibleRect);
            if (rects.Count > 0) {
                var firstRect = rects.First();
                // The 84×22 tab sits 23 units above the first line and 3 units to its left. For a
                // first line at (10, 40), the tab spans (7, 17) to (91, 39).
                var headerRect = new Rect(firstRect.Left - 3, firstRect.Top - 23, 84, 22);

                FormattedText formattedText = null;
                try {
                    drawingContext.DrawRoundedRectangle(
                        CoreBrushes.NeutralGray100,
                        null,
                        headerRect,
                        3,
                        3
                    );

                    formattedText = new FormattedText(
                        Properties.Resources.Card_VBar_SingleCorrection_Label,
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(
                            _fontFamily,
                            FontStyles.Normal,
                            FontWeights.Normal,
                            FontStretches.Condensed
                        ),
                        Typography.TextXSmall.FontSize,
                        SemanticBrushes.ColorTextBaseInverse,
                        VisualTreeHelper.GetDpi(AdornedElement).PixelsPerDip
                    );

                    drawingContext.DrawText(formattedText, new Point(headerRect.Left + 4, headerRect.Top + 4));
                    // These two pen strokes join the tab to the outline: one along the tab's
                    // bottom edge and a short vertical tick at its bottom-left corner.
                    drawingContext.DrawLine(Pen, headerRect.BottomLeft.OffsetBy(0, -1), headerRect.BottomRight.OffsetBy(-3, -1));
                    drawingContext.DrawLine(Pen, headerRect.BottomLeft.OffsetBy(1, -3), headerRect.BottomLeft.OffsetBy(1, 3));

                    rects.Iter(rect =>
                        drawingContext.DrawRoundedRectangle(System.Windows.Media.Brushes.Transparent, Pen, rect.AddMargins(2, 2), 3, 3));
                } catch (Exception e) {
                    // A drawing failure is logged rather than rethrown. The tab geometry and text
                    // size are included, and formattedText may still be null if construction
                    // failed.
                    _logger.Error(e, $"Error while drawing the Single Correction Undo adorner. HeaderRect: {headerRect}. FormattedTextHeight: {formattedText?.Height}, FormattedTextWidth: {formattedText?.Width}");
                }
            }
        }

        /// <summary>
        /// Returns rectangles that correspond to an inline by extending an inline in both directions to match a line beginning and end.
        /// </summary>
        private static List<Rect> GetVisualRectsFor(Inline inline, Option<Rect> visibleRect) {
            var rects = new List<Rect>();
            var current = inline.ElementStart.GetNextInsertionPosition(LogicalDirection.Forward);


            // Each pass emits one rectangle, from current to the start of the following line or to
            // the inline's end, and then moves current forward. For an inline wrapping over two
            // lines, the first pass covers its start up to line two's start and the second covers
            // line two's start to ElementEnd.
            while (current?.CompareTo(inline.ElementEnd) < 0) {
                // Going forward to find a position of the character after the newline.

                var lineNumber = 0;
                var next = current.DocumentStart.GetNextInsertionPosition(LogicalDirection.Forward);
                // Line starts are counted up from the document start until one lies past current.
                // GetLineStartPosition returns null once no further line exists, which ends the
                // search.
                while (next?.CompareTo(current) < 1) {
                    // GetNextInsertionPosition has a quirk of returning a position with the same index as the current one, if you're at the character
                    // right before the newline in paragraphs exceeding a width. So when we are here, we attempt getting LineStartPosition.
                    next = current.DocumentStart.GetLineStartPosition(lineNumber);
                    lineNumber++;
                }

                // If we didn't find the return, extend the selection to the end of the text.
                next = next is null || next.CompareTo(inline.ElementEnd) > -1 ? inline.ElementEnd : next;

                var lineRect = Rect.Union(
                    current.GetCharacterRect(LogicalDirection.Forward),
                    next.GetCharacterRect(LogicalDirection.Backward)
                );
                // Intersect mutates the captured lineRect and leaves Rect.Empty when the line lies
                // wholly outside the visible area. That empty result lets the next line skip lines
                // that are scrolled out of view.
                visibleRect.IfSome(visible => lineRect.Intersect(visible));
                if (lineRect != Rect.Empty) { rects.Add(lineRect); }
                current = next;
            }

            return rects;
        }

        /// <summary>
        /// Maps the ScrollViewer's origin into the element's coordinates and pairs it with the
        /// viewer's rendered size. The result is the viewport expressed in the element's own space.
        /// </summary>
        private static Rect GetScrollableElementVisibleRect(UIElement element, ScrollViewer scrollViewer) =>
            element is null || scrollViewer is null
                ? Rect.Empty
                : new Rect(
                    scrollViewer.TransformToDescendant(element).Transform(new Point(0, 0)),
                    scrollViewer.RenderSize
                );

        /// <summary>
        /// Uses the same gray as the tab background, so the outlines and the tab read as one shape.
        /// </summary>
        private static readonly Pen Pen = new Pen(CoreBrushes.NeutralGray100, 2);
    }
}
