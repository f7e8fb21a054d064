/*
 * Clickable transform part that adds nothing to its base: None part type, the default formatting
 * flag, and the suggestion raised when clicked.
 */
using System.Collections.Generic;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform {
    public class DeletionViewModel : ActionableTransformPartViewModel {
        #region Constructors
        public DeletionViewModel(Suggestion suggestion, List<QuillOperation> shownOperations)
            : base(suggestion, shownOperations) {
        }

        #endregion Constructors
    }
}
