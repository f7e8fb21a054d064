/*
 * Clickable transform part with no members of its own; it takes the None part type and the default
 * formatting flag from its base.
 */
using System.Collections.Generic;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform {
    public class InsertionViewModel : ActionableTransformPartViewModel {
        #region Constructors

        public InsertionViewModel(Suggestion suggestion, List<QuillOperation> shownOperations)
            : base(suggestion, shownOperations) {
        }

        #endregion Constructors
    }
}
