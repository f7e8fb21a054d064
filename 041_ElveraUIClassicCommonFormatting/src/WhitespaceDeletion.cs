/*
 * A Span with no members of its own: it starts empty, wraps a given inline, or wraps text in a
 * Run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Elvera.UI.Classic.Common.Formatting {
    public class WhitespaceDeletion : Span {
        public WhitespaceDeletion() { }

        public WhitespaceDeletion(Inline inline) : base(inline) { }

        public WhitespaceDeletion(string text) : this(new Run(text)) { }
    }
}
