using System.Collections.Generic;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// A ready-made prompt the assistant offers; its label may carry markup, and its tags are what
    /// the search matches besides the label.
    /// </summary>
    public class CheetahAction {
        public CheetahAction(string label, IEnumerable<string> searchTags) {
            Label = label;
            SearchTags = searchTags;
        }

        public string Label { get; }

        public IEnumerable<string> SearchTags { get; }
    }
}
