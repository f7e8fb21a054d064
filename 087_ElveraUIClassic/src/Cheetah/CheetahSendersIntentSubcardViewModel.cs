/*
 * Immutable pair of a title and a preview inline for one subcard, both set in the constructor.
 * ToString joins them as "title: preview", using the preview object's own ToString.
 */
using System.Windows.Documents;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahSendersIntentSubcardViewModel : ViewModelBase
    {
        public CheetahSendersIntentSubcardViewModel(string title, Inline resultPreview)
        {
            SubcardTitle = title;
            ResultPreview = resultPreview;
        }

        public string SubcardTitle { get; }

        public Inline ResultPreview { get; }

        public override string ToString()
        {
            return $"{SubcardTitle}: {ResultPreview}";
        }
    }
}
