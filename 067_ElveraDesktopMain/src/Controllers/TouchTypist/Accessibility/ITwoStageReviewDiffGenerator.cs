using System.Collections.Generic;
using Elvera.Domain.QuillDelta;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    /// <summary>
    /// The word-level changes from the old text of the replaced range to the new one, with the
    /// paragraph's unchanged text around them copied.
    /// </summary>
    public interface ITwoStageReviewDiffGenerator
    {
        IList<TextOperation> GenerateDiff(string newText, string oldText, Option<string> maybeUnchangedTextBefore, Option<string> maybeUnchangedTextAfter);
    }
}
