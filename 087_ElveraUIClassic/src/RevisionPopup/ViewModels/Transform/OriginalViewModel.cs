/*
 * Non-clickable part tagged OriginalText, the type AlertTransformsPanel places at the top-left
 * ahead of the transforms.
 */
using System.Collections.Generic;
using Elvera.Domain.Models.Transforms;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform
{
    public class OriginalViewModel : TransformPartViewModel
    {
        public OriginalViewModel(List<QuillOperation> shownOperations)
            : base(shownOperations, TransformPartType.OriginalText)
        {
        }
    }
}
