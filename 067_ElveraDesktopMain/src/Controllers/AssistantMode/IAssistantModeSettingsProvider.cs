/*
 * Reads and writes preferred assistant modes per element; a read returns None when nothing is
 * saved.
 */
using Elvera.Desktop.Attachment.Focus;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.AssistantMode
{
    public interface IAssistantModeSettingsProvider
    {
        Option<AssistantMode> GetPreferredAssistantMode(IElementInfo elementInfo);

        void SetPreferredAssistantMode(AssistantMode mode, IElementInfo elementInfo);
    }
}
