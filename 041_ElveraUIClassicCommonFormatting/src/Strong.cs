/*
 * A Span that starts empty, wraps an existing inline, or wraps text in a new Run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Elvera.UI.Classic.Common.Formatting {
    public class Strong : Span {
        public Strong() { }

        public Strong(Inline inline) : base(inline) { }

        public Strong(string text) : this(new Run(text)) { }
    }
}
