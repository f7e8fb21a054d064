using Elvera.Common.Data;
using Elvera.Domain.Models.Transforms;

namespace Elvera.Domain.Models.Suggestions
{
    /// <summary>
    /// One change offered to the user: the range it replaces, the replacement, and the Quill
    /// operations that show it.
    /// </summary>
    public class Suggestion
    {
        public Suggestion(SuggestionContext context, string title, Range range, string replacement,
            QuillOperation[] operations, int originalOpsCount, bool matchedSearchCriteria)
        {
            Context = context;
            Title = title;
            Range = range;
            Replacement = replacement;
            Operations = operations;
            OriginalOpsCount = originalOpsCount;
            MatchedSearchCriteria = matchedSearchCriteria;
        }

        public SuggestionContext Context { get; }

        public string Title { get; }

        public Range Range { get; }

        public string Replacement { get; }

        public QuillOperation[] Operations { get; }

        public int OriginalOpsCount { get; }

        public bool MatchedSearchCriteria { get; }
    }
}
