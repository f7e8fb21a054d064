/*
 * A Span with no members of its own: it starts empty, wraps a given inline, or wraps text in a
 * Run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Elvera.UI.Classic.Common.Formatting {
    public class WhitespaceInsertion : Span {
        public WhitespaceInsertion() { }

        public WhitespaceInsertion(Inline inline) : base(inline) { }

        public WhitespaceInsertion(string text) : this(new Run(text)) { }
    }
}
