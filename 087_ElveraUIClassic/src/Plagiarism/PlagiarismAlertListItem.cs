using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.LongForm;
using Elvera.UI.Classic.LongForm.ListItems;
using Elvera.UI.Classic.LongForm.ViewModels;

namespace Elvera.UI.Classic.Plagiarism
{
    /// <summary>
    /// A plagiarism alert in the long-form feed; after its source is copied the card tells so for a
    /// while.
    /// </summary>
    public class PlagiarismAlertListItem : RenderableAlertListItem
    {
        public PlagiarismAlertListItem(RenderableAlert alert, ILongFormCardProvider longFormCardProvider)
            : base(alert, longFormCardProvider)
        {
        }

        public void ShowCopyNotification() => SetCopyNotificationVisible(true);

        public void HideCopyNotification() => SetCopyNotificationVisible(false);

        /// <summary>
        /// Only a built feed card shows the notification; before that there is nothing to show it on.
        /// </summary>
        private void SetCopyNotificationVisible(bool isVisible) =>
            _viewModel.Iter(viewModel =>
            {
                if (viewModel is ExpandableFeedCardViewModel feedCard)
                {
                    feedCard.IsCopyNotificationVisible = isVisible;
                }
            });
    }
}
