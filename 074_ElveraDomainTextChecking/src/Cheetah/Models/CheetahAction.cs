using System.Collections.Generic;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// A ready-made prompt the assistant offers; its label may carry markup, and its tags are what
    /// the search matches besides the label. Args names the values the action takes.
    /// </summary>
    public class CheetahAction {
        public CheetahAction(string id, string label, IEnumerable<string> searchTags, IEnumerable<CheetahActionArgDef> args) {
            Id = id;
            Label = label;
            SearchTags = searchTags;
            Args = args;
        }

        public string Id { get; }

        public string Label { get; }

        public IEnumerable<string> SearchTags { get; }

        public IEnumerable<CheetahActionArgDef> Args { get; }
    }
}
