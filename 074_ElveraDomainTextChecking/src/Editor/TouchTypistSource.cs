using Elvera.Domain.Models.Suggestions;

namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// A range that the touch typist highlights.
    /// </summary>
    public abstract class TouchTypistSource : RangeSource
    {
        protected TouchTypistSource(string id)
        {
            Id = id;
            HighlightKind = HighlightType.TouchTypist;
        }
    }
}
