/*
 * Persisted map from scope key to saved assistant mode name.
 */
using System.Collections.Generic;
using Elvera.Desktop.Attachment.BlockList;

namespace Elvera.Desktop.Main.Controllers.AssistantMode
{
    public interface IAssistantModeSettingsStorage
    {
        IReadOnlyDictionary<ScopeKey, string> AssistantModes { get; set; }
    }
}
