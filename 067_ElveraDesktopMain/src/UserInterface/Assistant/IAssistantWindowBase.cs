using System.Windows;
using LanguageExt;

namespace Elvera.Desktop.Main.UserInterface.Assistant
{
    /// <summary>
    /// The assistant's window: brought forward, and asked for the controls an onboarding tip
    /// points at (None while they are not shown).
    /// </summary>
    public interface IAssistantWindowBase
    {
        void MakeActive();

        Option<FrameworkElement> GetMaybeCheetahPromptTextBox();

        Option<FrameworkElement> GetMaybeCheetahInitialSuggestedActionsControl();

        Option<FrameworkElement> GetMaybeCheetahSuggestedActionsControl();

        Option<FrameworkElement> GetMaybePlagiarismButton();
    }
}
