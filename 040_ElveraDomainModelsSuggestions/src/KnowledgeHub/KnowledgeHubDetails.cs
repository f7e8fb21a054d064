using LanguageExt;

namespace Elvera.Domain.Models.Suggestions.KnowledgeHub {
    /// <summary>
    /// The knowledge hub's side of a suggested-term alert: where a new term for it is created.
    /// </summary>
    public class KnowledgeHubDetails {
        public KnowledgeHubDetails(Option<string> knowledgeHubCreateTermUrl) {
            KnowledgeHubCreateTermUrl = knowledgeHubCreateTermUrl;
        }

        public Option<string> KnowledgeHubCreateTermUrl { get; }
    }
}
