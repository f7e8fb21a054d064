/*
 * A WPF Span subclass that adds no behavior of its own, only constructors.
 */
using System.Windows.Documents;

namespace Elvera.UI.Classic.Common.Formatting
{
    public class GreenStrong : Span
    {
        public GreenStrong()
        {
        }

        public GreenStrong(Inline inline) : base(inline)
        {
        }

        /// <summary>
        /// Wraps the text in a Run and passes it on as the span's child.
        /// </summary>
        public GreenStrong(string text) : this(new Run(text))
        {
        }
    }
}
