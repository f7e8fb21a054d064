/*
 * Non-clickable transform part tagged Joiner, the type AlertTransformsPanel keeps on one row with
 * the part before it.
 */
using System.Collections.Generic;
using Elvera.Domain.Models.Transforms;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform
{
    public class JoinerViewModel : TransformPartViewModel
    {
        public JoinerViewModel(List<QuillOperation> shownOperations)
            : base(shownOperations, TransformPartType.Joiner)
        {
        }
    }
}
