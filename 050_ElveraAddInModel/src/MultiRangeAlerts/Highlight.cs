/*
 * Describes a highlighted span together with its kind.
 */
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public class Highlight : AlertRange, IHighlight
    {
        public HighlightType Type { get; }

        public Highlight(HighlightType type)
        {
            Type = type;
        }

        public Highlight(TransformJsonHighlightRange highlight, TransformJsonRange context)
        {
            // Highlight offsets are relative to the context start, so both ends are shifted by it:
            // highlight 4..7 in a context starting at 100 becomes 104..107.
            GlobalStart = highlight.start + context.start;
            GlobalEnd = highlight.end + context.start;
            Start = GlobalStart;
            End = GlobalEnd;
            Type = GetHighlightType(highlight.type);
        }

        /// <summary>
        /// Main is checked before Focus, so a type that reports both maps to Main, and a type that
        /// reports neither becomes Hide.
        /// </summary>
        public static HighlightType GetHighlightType(TransformJsonHighlightRangeType type)
        {
            if (type.IsMain)
            {
                return HighlightType.Main;
            }
            else if (type.IsFocus)
            {
                return HighlightType.Focus;
            }
            else
            {
                return HighlightType.Hide;
            }
        }
    }
}
