using System;
using Elvera.Common.Data;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    /// <summary>
    /// The accessible review of a touch typist rewrite: a card that reads the change out and asks
    /// for the apply hotkey before the rewrite is applied.
    /// </summary>
    public interface ITwoStageReview : IDisposable
    {
        /// <summary>
        /// Shows the card until the user answers; true when the user accepted the rewrite.
        /// </summary>
        bool Show(string replacementText, string currentParagraphText, Range scopeOfReplacement);

        void Stop();
    }
}
