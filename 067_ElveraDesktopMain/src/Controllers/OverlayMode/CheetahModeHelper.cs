using Elvera.Common.Data;
using Elvera.Domain.TextChecking.Cheetah.Models;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// The AI writing mode that fits the field as it stands when the user asks for it.
    /// </summary>
    public static class CheetahModeHelper
    {
        /// <summary>
        /// A selection is rewritten; an empty field is replied to when it has a message around it
        /// (an email being answered), else something new is written.
        /// </summary>
        public static CheetahEntryPoint GetExpectedCheetahMode(string text, bool haveAdditionalTextContext,
            Option<Range> selection)
        {
            if (selection.Exists(range => !range.IsEmpty))
            {
                return CheetahEntryPoint.Rewrite;
            }

            if (string.IsNullOrWhiteSpace(text) && haveAdditionalTextContext)
            {
                return CheetahEntryPoint.QuickReply;
            }

            return CheetahEntryPoint.Ideation;
        }
    }
}
