/*
 * Base for transform parts the user can click: the command ignores its parameter and raises
 * OnSuggestionApplied with the suggestion captured in the constructor. These parts keep the
 * default None part type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform
{
    public abstract class ActionableTransformPartViewModel : TransformPartViewModel
    {
        protected ActionableTransformPartViewModel(Suggestion suggestion, List<QuillOperation> shownOperations) :
            base(shownOperations)
        {
            SuggestionCommand = new ActionCommand(_ => OnSuggestionApplied?.Invoke(suggestion));
        }

        public event Action<Suggestion> OnSuggestionApplied;

        public ICommand SuggestionCommand { get; }
    }
}
