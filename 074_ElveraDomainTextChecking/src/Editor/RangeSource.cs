using Elvera.Domain.Models.Suggestions;

namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// What a highlighted range belongs to; its id names the range among the editor's ranges.
    /// </summary>
    public abstract class RangeSource
    {
        public string Id { get; protected set; }

        public HighlightType HighlightKind { get; protected set; }
    }
}
