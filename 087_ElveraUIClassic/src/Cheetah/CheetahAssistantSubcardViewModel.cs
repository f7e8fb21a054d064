/*
 * Snapshot of a finished assistant card, built by CheetahAssistantCurrentCardViewModel.ToSubcard
 * from a result and context that are always present. Only SubcardTitle can change afterwards, and
 * the displayed text comes from the result's operations.
 */
using System.Windows.Documents;
using System.Windows.Media;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.Domain.TextChecking.Cheetah.Models;
using System.Linq;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahAssistantSubcardViewModel : ViewModelBase
    {
        private string _subcardTitle;

        public CheetahAssistantSubcardViewModel(string prompt, string subcardTitle, 
            bool isUserPrompt, GenerateTextResult result, CheetahContext context, ImageSource icon)
        {
            Prompt = prompt;
            SubcardTitle = subcardTitle;
            IsUserPrompt = isUserPrompt;
            Result = result;
            Context = context;
            Icon = icon;
        }

        public string Prompt { get; }

        public string SubcardTitle
        {
            get => _subcardTitle;
            set => SetProperty(ref _subcardTitle, value);
        }

        public bool IsUserPrompt { get; }

        /// <summary>
        /// Always false, because a subcard exists only once a result is present.
        /// </summary>
        public bool IsLoadState => false;

        public GenerateTextResult Result { get; }

        public CheetahContext Context { get; }

        public ImageSource Icon { get; }

        public bool ContentAvailable => Result.Result.Operations.Any();

        /// <summary>
        /// Built fresh on each read by passing the operations as an array to
        /// FormattingHelper.FormatOperations. ContentAvailable is false exactly when that array
        /// would be empty.
        /// </summary>
        public Inline FormattedResult => FormattingHelper.FormatOperations(Result.Result.Operations.ToArray(), false, false);
    }
}
