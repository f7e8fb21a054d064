/*
 * Holds the state of the assistant card being filled in: prompt, title, icon, a text preview, and
 * an optional context and generation result. Most properties raise change notifications through
 * SetProperty. While content is still arriving, FormattedResult shows ResultPreview as plain text.
 * Once both Context and Result are present, ToSubcard copies the current values into a
 * CheetahAssistantSubcardViewModel. IsLoadState starts true and only changes when a caller sets
 * it.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.Domain.Models.Transforms;
using LanguageExt;
using System.Linq;
using static LanguageExt.Prelude;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahAssistantCurrentCardViewModel : ViewModelBase
    {
        private string _prompt;
        private string _resultPreview;
        private string _subcardTitle;
        private bool _isUserPrompt;
        private Option<CheetahContext> _cheetahContext;
        private ImageSource _icon;
        /// <summary>
        /// Starts true, so a new card is in the load state until something clears it.
        /// </summary>
        private bool _isLoadState = true;

        public CheetahAssistantCurrentCardViewModel()
        {
        }

        public string Prompt
        {
            get =>_prompt;
            set => SetProperty(ref _prompt, value);
        }

        public string SubcardTitle
        {
            get => _subcardTitle;
            set => SetProperty(ref _subcardTitle, value);
        }

        public bool IsUserPrompt
        {
            get => _isUserPrompt;
            set => SetProperty(ref _isUserPrompt, value);
        }

        public bool IsLoadState
        {
            get => _isLoadState;
            set => SetProperty(ref _isLoadState, value);
        }

        public string ResultPreview
        {
            get => _resultPreview;
            set => SetProperty(ref _resultPreview, value);
        }

        /// <summary>
        /// Unlike the other properties, this setter does not go through SetProperty.
        /// </summary>
        public Option<GenerateTextResult> Result { get; set; }

        /// <summary>
        /// False when Result is None; otherwise true only if the generation result has at least one
        /// operation.
        /// </summary>
        public bool ContentAvailable => Result.Map(res => res.Result.Operations.Any()).IfNone(false);

        public Option<CheetahContext> Context
        {
            get => _cheetahContext;
            set => SetProperty(ref _cheetahContext, value);
        }

        public ImageSource Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        /// <summary>
        /// Rebuilt on each read as one unformatted Run holding ResultPreview, whereas the subcard
        /// formats the result's operations.
        /// </summary>
        [ComputedProperty(nameof(ResultPreview))]
        public Inline FormattedResult =>
            new Run()
            {
                Text = ResultPreview,
            };

        public Option<CheetahAssistantSubcardViewModel> ToSubcard()
        {
            // Bind then Map yields Some only when both Context and Result are Some; if either is
            // None, no subcard is made. The subcard keeps its own copies of the values, so later
            // assignments to this card's properties do not reach it.
            return Context.Bind(context => Result.Map(result =>
                new CheetahAssistantSubcardViewModel(Prompt, SubcardTitle, IsUserPrompt, result, context, Icon)));
        }
    }
}
