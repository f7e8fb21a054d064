/*
 * Wraps a string in a WPF Run inside a Span and keeps a flag computed once from that string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Elvera.UI.Common.Utils;

namespace Elvera.UI.Classic.Common.Formatting {
    public class Deletion : Span {
        public Deletion(string text) :this(new Run(text)){
            // Runs after the chained constructor has already added the Run.
            IsPunctuation = ContextHelper.IsWhiteSpaceOrPunctuationTransform(text);
        }

        /// <summary>
        /// Private, so the flag is always derived from text.
        /// </summary>
        private Deletion(Inline inline) : base(inline) {

        }

        public bool IsPunctuation { get; }
    }
}
