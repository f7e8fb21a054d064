using LanguageExt;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Desktop.Main.Utils
{
    public static class TextSelectionExtensions
    {
        /// <summary>
        /// The text's selected part; None without a selection, for an empty one, or for one the
        /// text no longer holds.
        /// </summary>
        public static Option<string> SelectedText(this string text, Option<Range> selection) =>
            selection.Filter(range => !range.IsEmpty && range.Start >= 0 && range.End <= text.Length)
                .Map(range => text.Substring(range.Start, range.End - range.Start));
    }
}
