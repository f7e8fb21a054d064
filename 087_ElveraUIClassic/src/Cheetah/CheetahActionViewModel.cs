/*
 * Wraps one action for a searchable list. The constructor precomputes lowercase search strings
 * from the joined tags and from the label with HTML tags stripped. Label formats the raw label
 * into an inline for display, and Icon raises change notification when set.
 */
using System.Windows.Documents;
using System.Windows.Media;
using Elvera.Common.Batteries.Text;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahActionViewModel : ViewModelBase
    {
        private ImageSource _icon;

        public string SearchTagsString { get; }
        public string SearchLabelString { get; }
        public CheetahAction Action { get; private set; }

        public CheetahActionViewModel(CheetahAction action)
        {
            Action = action;
            SearchTagsString = action.SearchTags.Concat().ToLower();
            SearchLabelString = action.Label.StripHtmlTags().ToLower();
        }

        public ImageSource Icon { get => _icon; set => SetProperty(ref _icon, value); }

        /// <summary>
        /// Label is formatted again on every read rather than cached.
        /// </summary>
        [ComputedProperty(nameof(Action))]
        public Inline Label => FormattingHelper.FormatCaption(Action.Label);
    }
}
