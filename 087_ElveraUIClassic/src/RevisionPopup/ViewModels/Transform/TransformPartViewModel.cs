/*
 * Formats the shown operations into an Inline once, in the constructor, and sets
 * ButtonNeedsWrapping when the plain text is longer than 44 characters: 50 characters give true,
 * 44 give false. Subclasses set the part type and may override the formatting flag, which the base
 * constructor reads before any derived constructor body runs.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using Elvera.Domain.Models.Transforms;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform
{
    public abstract class TransformPartViewModel : ViewModelBase
    {
        const int _magicTextLength = 44;

        protected TransformPartViewModel(List<QuillOperation> shownOperations, TransformPartType transformPartType = TransformPartType.None)
        {
            TransformPartType = transformPartType;
            Text = FormattingHelper.FormatOperations(shownOperations.ToArray(), OutputAllOperationsToText);
            var formattedString = new TextRange(Text.ContentStart, Text.ContentEnd).Text;
            ButtonNeedsWrapping = formattedString.Length > _magicTextLength;
        }

        public bool ButtonNeedsWrapping { get; }

        public Inline Text { get; }

        public TransformPartType TransformPartType { get; }

        protected virtual bool OutputAllOperationsToText => false;
    }
}
