/*
 * Shows a full sentence rewrite alert. Its accept button reads "Rephrase" and passes on the
 * alert's first suggestion, and its transform view lists that suggestion's operations. Suggestions
 * applied in the transform are forwarded to the base card's OnSuggestionApplied.
 */
using System.Linq;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.RevisionPopup.ViewModels.Transform;
using Elvera.UI.Classic.RevisionPopup.Enums;
using JetBrains.Annotations;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class FullSentenceRewriteAlertCardViewModel : AlertCardViewModel
    {
        [UsedImplicitly]
        public MultiActionsTransformViewModel Transform { get; }
        
        public event Event<Suggestion> Accepted;
        
        public FullSentenceRewriteAlertCardViewModel(TextAlert alert) : base(alert, AcceptButtonStyle.FullSentenceRewriteCard)
        {
            Transform = GetMultiActionsTransformViewModel(alert);
        }
        
        public override string AcceptText => "Rephrase";
        /// <summary>
        /// Passes on the same first suggestion that the transform was built from.
        /// </summary>
        public override void OnAccepted() => Accepted?.Invoke(Model.Suggestions.First());

        private MultiActionsTransformViewModel GetMultiActionsTransformViewModel(TextAlert model)
        {
            // First throws InvalidOperationException on an alert without suggestions, so
            // construction needs at least one suggestion.
            var suggestion = model.Suggestions.First();
            var transformViewModel =
                new MultiActionsTransformViewModel(suggestion, suggestion.Operations.ToList());
            transformViewModel.OnSuggestionApplied += OnSuggestionApplied;
            
            return transformViewModel;
        }
    }
}
