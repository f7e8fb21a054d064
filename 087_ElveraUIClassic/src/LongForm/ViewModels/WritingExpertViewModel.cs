/*
 * Adds nothing to ExpandableFeedCardViewModel: the card is built at construction and selection
 * changes reach the given action handler.
 */
using System;
using System.Windows;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class WritingExpertViewModel : ExpandableFeedCardViewModel
    {
        public WritingExpertViewModel(
            Lazy<FrameworkElement> card,
            ILongFormCardActionHandler longFormCardActionHandler)
            : base(card, longFormCardActionHandler)
        {
        }
    }
}
