// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
using System;
using System.Collections.Generic;

namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// A span of a node's text by character offsets, kept within the text as it changes. Moving
    /// one endpoint past the other moves both. The text is laid out in lines of fixed-size
    /// characters (<see cref="UiNode.CharWidth"/>, <see cref="UiNode.LineHeight"/>) from the node's
    /// top left corner.
    /// </summary>
    internal sealed class TextRange : IUIAutomationTextRange
    {
        private readonly UiNode node;
        private int start;
        private int end;

        internal TextRange(UiNode node, int start, int end)
        {
            this.node = node;
            this.start = start;
            this.end = end;
        }

        private string Text => node.Text ?? "";

        public IUIAutomationTextRange Clone() => new TextRange(node, start, end);

        public void Select() => node.Select(Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start),
            Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_End) - Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start));

        public int CompareEndpoints(TextPatternRangeEndpoint srcEndPoint, IUIAutomationTextRange range, TextPatternRangeEndpoint targetEndPoint) =>
            Get(srcEndPoint) - Other(range).Get(targetEndPoint);

        public string GetText(int maxLength)
        {
            var text = Text.Substring(Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start),
                Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_End) - Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start));
            return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        public double[] GetBoundingRectangles()
        {
            var rectangles = new List<double>();
            var origin = node.BoundingRectangle;
            int from = Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start), to = Get(TextPatternRangeEndpoint.TextPatternRangeEndpoint_End);
            var lineStart = 0;
            for (var line = 0; lineStart <= Text.Length; line++)
            {
                var lineEnd = Text.IndexOf('\n', lineStart);
                lineEnd = lineEnd < 0 ? Text.Length : lineEnd;
                int left = Math.Max(from, lineStart), right = Math.Min(to, lineEnd);
                if (left < right)
                {
                    rectangles.AddRange(new double[]
                    {
                        origin.left + (left - lineStart) * UiNode.CharWidth, origin.top + line * UiNode.LineHeight,
                        (right - left) * UiNode.CharWidth, UiNode.LineHeight,
                    });
                }

                lineStart = lineEnd + 1;
            }

            return rectangles.ToArray();
        }

        public int MoveEndpointByUnit(TextPatternRangeEndpoint endpoint, TextUnit unit, int count)
        {
            var position = Get(endpoint);
            var direction = Math.Sign(count);
            var moved = 0;
            while (moved < Math.Abs(count))
            {
                var next = Step(position, unit, direction);
                if (next == position)
                {
                    break;
                }

                position = next;
                moved++;
            }

            Set(endpoint, position);
            return moved * direction;
        }

        public void MoveEndpointByRange(TextPatternRangeEndpoint srcEndPoint, IUIAutomationTextRange range, TextPatternRangeEndpoint targetEndPoint) =>
            Set(srcEndPoint, Other(range).Get(targetEndPoint));

        private TextRange Other(IUIAutomationTextRange range) =>
            range is TextRange other && other.node == node
                ? other
                : throw new ArgumentException("A range of another element", nameof(range));

        private int Get(TextPatternRangeEndpoint endpoint) =>
            Math.Min(endpoint == TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start ? start : end, Text.Length);

        private void Set(TextPatternRangeEndpoint endpoint, int position)
        {
            if (endpoint == TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start)
            {
                start = position;
                end = Math.Max(end, start);
            }
            else
            {
                end = position;
                start = Math.Min(start, end);
            }
        }

        /// <summary>The next boundary of unit from position, forward or back.</summary>
        private int Step(int position, TextUnit unit, int direction)
        {
            var text = Text;
            switch (unit)
            {
                case TextUnit.TextUnit_Character:
                    return Math.Max(0, Math.Min(text.Length, position + direction));
                case TextUnit.TextUnit_Word:
                    if (direction > 0)
                    {
                        while (position < text.Length && !char.IsWhiteSpace(text[position])) position++;
                        while (position < text.Length && char.IsWhiteSpace(text[position])) position++;
                    }
                    else
                    {
                        while (position > 0 && char.IsWhiteSpace(text[position - 1])) position--;
                        while (position > 0 && !char.IsWhiteSpace(text[position - 1])) position--;
                    }

                    return position;
                case TextUnit.TextUnit_Line:
                case TextUnit.TextUnit_Paragraph:
                    if (direction > 0)
                    {
                        var lineEnd = text.IndexOf('\n', position);
                        return lineEnd < 0 ? text.Length : lineEnd + 1;
                    }

                    return position <= 1 ? 0 : text.LastIndexOf('\n', position - 2) + 1;
                default:
                    return direction > 0 ? text.Length : 0;
            }
        }
    }
}
