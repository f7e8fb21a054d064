using System.Windows.Input;

namespace Elvera.UI.Classic.Cheetah
{
    /// <summary>
    /// The AI writing card's view. The onboarding tips point at its PromptTextBox,
    /// InitialSuggestedActions and SuggestedActions.
    /// </summary>
    public partial class CheetahAssistantCard
    {
        public CheetahAssistantCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text box takes the click itself, so the card is told of it before.
        /// </summary>
        private void PromptTextBox_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as CheetahAssistantCardViewModel)?.CheetahInputFieldClickedCommand.Execute(null);
        }
    }
}
