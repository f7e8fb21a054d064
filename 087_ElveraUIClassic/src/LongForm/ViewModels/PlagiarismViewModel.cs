/*
 * Adds nothing to ExpandableFeedCardViewModel: the card is built eagerly and selection changes go
 * to the given action handler.
 */
using System;
using System.Windows;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class PlagiarismViewModel : ExpandableFeedCardViewModel
    {
        public PlagiarismViewModel(
            Lazy<FrameworkElement> card,
            ILongFormCardActionHandler longFormCardActionHandler)
            : base(card, longFormCardActionHandler)
        {
        }
    }
}
