using Elvera.Common.Data;

namespace Elvera.Domain.Models.Suggestions {
    /// <summary>
    /// A suggestion's context with the text revision it was computed against.
    /// </summary>
    public abstract class SuggestionContext {
        public abstract TextRevision TextRevision { get; }
    }
}
