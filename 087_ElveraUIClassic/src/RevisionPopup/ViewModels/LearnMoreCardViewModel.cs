/*
 * Builds a read-only card from an alert's fields: its title, one formatted text taken from either
 * the details or the explanation, and grouped examples. Flags tell the view which sections are
 * empty, and the accept button is hidden.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Classic.Common.Formatting.Examples;
using Elvera.UI.Classic.RevisionPopup.Enums;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class LearnMoreCardViewModel : AssistantCardViewModel
    {
        public LearnMoreCardViewModel(RenderableAlert alert) : base(AcceptButtonStyle.Hidden)
        {
            var viewModelFields = alert.Fields;

            // Details win when non-empty; for example, Details "" with Explanation "Use active
            // voice" gives the explanation, and when both are empty AreDetailsAndExplanationEmpty
            // is true.
            var explanation = !string.IsNullOrEmpty(viewModelFields.Details) ? viewModelFields.Details : viewModelFields.Explanation;

            Title = viewModelFields.Title;
            AreDetailsAndExplanationEmpty = string.IsNullOrEmpty(explanation);
            DetailsOrExplanation = FormattingHelper.FormatExplanation(explanation);
            ExampleGroups = ExampleFormattingHelper.GetExampleGroups(viewModelFields.Examples);
        }

        #region Properties
        public string Title { get; }

        public List<ExampleGroup> ExampleGroups { get; }

        /// <summary>
        /// A null list gives false here, because null == 0 is false; only an existing empty list
        /// counts as empty.
        /// </summary>
        public bool AreExampleGroupsEmpty => ExampleGroups?.Count == 0;
        
        public Inline DetailsOrExplanation { get; }

        public bool AreDetailsAndExplanationEmpty { get; }
        #endregion Properties
    }
}
