/*
 * Clickable transform part whose override makes the base format all operations; because the
 * override returns a constant, it works even though the base constructor reads it.
 */
using System.Collections.Generic;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform {
    public class MultiActionsTransformViewModel : ActionableTransformPartViewModel {
        public MultiActionsTransformViewModel(Suggestion suggestion, List<QuillOperation> shownOperations)
            : base(suggestion, shownOperations) {
        }

        protected override bool OutputAllOperationsToText => true;
    }
}
