/*
 * Lays out a revision preview: the child tagged OriginalText sits at the top-left, and the
 * transform parts follow beside it, or below it when the widest transform group does not fit in
 * the remaining width. Measure and arrange share ArrangeChildren, which measures every child and
 * returns the total size; only the arrange pass, with apply set, places children. Transforms are
 * grouped as an untagged part plus the Joiner parts after it, and groups are packed into rows like
 * wrapped words, never split across rows.
 */
using System;
using Elvera.UI.Classic.RevisionPopup.ViewModels.Transform;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.UI.Classic.RevisionPopup.Controls
{
    internal class AlertTransformsPanel : Panel
    {
        /// <summary>
        /// Slack in width comparisons, so a group that overshoots the space by a rounding-sized
        /// amount still counts as fitting.
        /// </summary>
        const double _eps = 0.25;

        /// <summary>
        /// Role of each child; the default None marks a transform that starts a group, and changing
        /// it makes the parent panel measure and arrange again.
        /// </summary>
        public static readonly DependencyProperty TransformPartTypeProperty =
            DependencyProperty.RegisterAttached("TransformPartType", typeof(TransformPartType), typeof(AlertTransformsPanel),
            new FrameworkPropertyMetadata(TransformPartType.None, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static TransformPartType GetTransformPartType(UIElement element)
        {
            return (TransformPartType)element.GetValue(TransformPartTypeProperty);
        }

        public static void SetTransformPartType(UIElement element, TransformPartType value)
        {
            element.SetValue(TransformPartTypeProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
            => ArrangeChildren(new Rect(availableSize), apply: false, InternalChildren.OfType<UIElement>());

        protected override Size ArrangeOverride(Size finalSize)
            => ArrangeChildren(new Rect(finalSize), apply: true, InternalChildren.OfType<UIElement>());

        Size ArrangeChildren(Rect layoutRect, bool apply, IEnumerable<UIElement> children)
        {
            InspectChildren(layoutRect.Size, children, out var originalText, out var maxTransformWidth);

            // Without an original text, every child goes through the row packing.
            if (originalText is null)
                return ArrangeTransforms(layoutRect, apply, children);

            if (apply)
                originalText.Arrange(new Rect(layoutRect.Location, originalText.DesiredSize));

            // Example: original 100 wide, widest group 60, layout 150: 160 > 150.25, so the
            // transforms go below. If the widest group fits beside the original, every group does.
            if (originalText.DesiredSize.Width + maxTransformWidth > layoutRect.Width + _eps) // If there is no space for a transform next to the original
            {
                var transformSlot = layoutRect;
                transformSlot.Y += originalText.DesiredSize.Height;
                transformSlot.Height -= originalText.DesiredSize.Height;
                // Skip(1) drops the first child, so the original text must be the first child to
                // stay out of the rows.
                var transformsSize = ArrangeTransforms(transformSlot, apply, children.Skip(1));
                return new Size(Math.Max(originalText.DesiredSize.Width, transformsSize.Width), originalText.DesiredSize.Height + transformsSize.Height);
            }
            else
            {
                var transformSlot = layoutRect;
                transformSlot.X += originalText.DesiredSize.Width;
                transformSlot.Width -= originalText.DesiredSize.Width;
                var transformsSize = ArrangeTransforms(transformSlot, apply, children.Skip(1));
                return new Size(originalText.DesiredSize.Width + transformsSize.Width, Math.Max(originalText.DesiredSize.Height, transformsSize.Height));
            }
        }

        #region Packing transforms rectangle into lines
        
        /// <summary>
        /// Greedy packing: a group joins the current row when it fits the remaining width;
        /// otherwise the row is closed and a new one begins. Returns the widest row width and the
        /// sum of the row heights.
        /// </summary>
        Size ArrangeTransforms(Rect transformsRect, bool apply, IEnumerable<UIElement> transforms)
        {
            var transformsSize = default(Size);
            var currentRowSize = default(Size);

            var currentRow = new List<UIElement>(); // final colleciton to arrange

            foreach (var group in GroupConjunctions(transforms))
            {
                var currentRowAvailableSize = new Size(
                    width: Math.Max(0, transformsRect.Width - currentRowSize.Width),
                    height: Math.Max(0, transformsRect.Height - transformsSize.Height));

                // A group is as wide as its members together and as tall as its tallest member: 40
                // by 16 and 10 by 18 give 50 by 18.
                var collectiveSize = group.Aggregate(default(Size), (size, element) =>
                    new Size(size.Width + element.DesiredSize.Width, Math.Max(size.Height, element.DesiredSize.Height)));

                // A row is closed only when it already holds something, so a group wider than the
                // whole slot still gets a row of its own.
                if (currentRowSize.Width > 0 && collectiveSize.Width > currentRowAvailableSize.Width + _eps)
                {
                    ArrangeRow(new Rect(transformsRect.X, transformsRect.Y + transformsSize.Height, currentRowSize.Width, currentRowSize.Height), apply, currentRow);
                    currentRow.Clear();
                    transformsSize.Height += currentRowSize.Height;
                    currentRowSize = default;
                    
                    currentRowAvailableSize = new Size(
                        width: Math.Max(0, transformsRect.Width - currentRowSize.Width),
                        height: Math.Max(0, transformsRect.Height - transformsSize.Height));
                }

                currentRowSize.Width += collectiveSize.Width;
                currentRowSize.Height = Math.Max(currentRowSize.Height, collectiveSize.Height);
                currentRow.AddRange(group);

                transformsSize.Width = Math.Max(transformsSize.Width, currentRowSize.Width);
            }

            // Flushes the last row; when no group was placed, its height is still zero and nothing
            // is added.
            if (currentRowSize.Height > 0)
            {
                ArrangeRow(new Rect(transformsRect.X, transformsRect.Y + transformsSize.Height, currentRowSize.Width, currentRowSize.Height), apply, currentRow);
                currentRow.Clear();
                transformsSize.Height += currentRowSize.Height;
            }

            return transformsSize;
        }

        /// <summary>
        /// Places elements left to right at their desired widths and the full row height; in the
        /// measure pass it does nothing.
        /// </summary>
        void ArrangeRow(Rect rowRect, bool apply, List<UIElement> elements)
        {
            if (!apply)
                return;

            double x = rowRect.X;
            foreach (var element in elements)
            {
                element.Arrange(new Rect(x, rowRect.Y, element.DesiredSize.Width, rowRect.Height));
                x += element.DesiredSize.Width;
            }
        }

        /// <summary>
        /// An untagged part starts a group, and each Joiner joins the current one. OriginalText
        /// matches no case and is dropped, and Joiners that come before any untagged part form a
        /// group of their own.
        /// </summary>
        IEnumerable<IEnumerable<UIElement>> GroupConjunctions(IEnumerable<UIElement> elements)
        {
            // The same list is yielded and then cleared, so a caller must use each group before
            // advancing; ArrangeTransforms does this through Aggregate and AddRange.
            var currentRun = new List<UIElement>();

            foreach (var element in elements)
            {
                switch (GetTransformPartType(element))
                {
                    case TransformPartType.None:
                        if (currentRun.Any())
                            yield return currentRun;

                        currentRun.Clear();
                        currentRun.Add(element);
                        break;
                    case TransformPartType.Joiner:
                        currentRun.Add(element);
                        break;
                }
            }

            if (currentRun.Any())
                yield return currentRun;
        }

        #endregion

        /// <summary>
        /// Tracks the widest run of an untagged part plus the Joiners after it, matching the groups
        /// from GroupConjunctions: widths 40, Joiner 10, Joiner 15, then 50 give 65. With several
        /// OriginalText children, the last one wins.
        /// </summary>
        void InspectChildren(Size availableSize, IEnumerable<UIElement> children, out UIElement originalText, out double maxTransformWidth)
        {
            originalText = null;
            maxTransformWidth = 0;

            double accumulatedWidth = 0;

            foreach (UIElement child in children)
            {
                child.Measure(availableSize);

                TransformPartType partType = GetTransformPartType(child);
                switch (partType)
                {
                    case TransformPartType.None:
                        accumulatedWidth = child.DesiredSize.Width;
                        maxTransformWidth = Math.Max(maxTransformWidth, accumulatedWidth);
                        break;
                    case TransformPartType.OriginalText:
                        originalText = child;
                        break;
                    case TransformPartType.Joiner:
                        accumulatedWidth += child.DesiredSize.Width;
                        maxTransformWidth = Math.Max(maxTransformWidth, accumulatedWidth);
                        break;
                }
            }
        }
    }
}
