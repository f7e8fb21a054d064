using System.Windows;
using LanguageExt;

namespace Elvera.Desktop.Main.UserInterface.Assistant
{
    /// <summary>
    /// The assistant's window: brought forward, and asked for the controls an onboarding tip
    /// points at (None while they are not shown). The controls are FrameworkElements; the interface
    /// names their base of WindowsBase, so that what stands for the window loads without WPF's
    /// other assemblies.
    /// </summary>
    public interface IAssistantWindowBase
    {
        void MakeActive();

        Option<DependencyObject> GetMaybeCheetahPromptTextBox();

        Option<DependencyObject> GetMaybeCheetahInitialSuggestedActionsControl();

        Option<DependencyObject> GetMaybeCheetahSuggestedActionsControl();

        Option<DependencyObject> GetMaybePlagiarismButton();
    }
}
