using System.Collections.Generic;
using System.Windows.Documents;

namespace Elvera.UI.Classic.Common.Formatting.Examples {
    /// <summary>
    /// One paragraph of an alert's examples, one formatted line per example.
    /// </summary>
    public class ExampleGroup {
        public ExampleGroup(List<Inline> examples) {
            Examples = examples;
        }

        public List<Inline> Examples { get; }
    }
}
