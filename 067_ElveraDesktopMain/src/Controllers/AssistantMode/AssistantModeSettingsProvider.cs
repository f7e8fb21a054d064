/*
 * Keeps preferred assistant modes per scope in an in-memory map loaded once from storage. Reads
 * come only from this map, and each write updates the map and then hands the whole map back to
 * storage. Modes are saved as enum names, but only LongForm is kept distinct, so ShortFormFeed is
 * saved as ShortForm.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Desktop.Attachment.BlockList;
using Elvera.Desktop.Attachment.Focus;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.AssistantMode
{
    public class AssistantModeSettingsProvider : IAssistantModeSettingsProvider
    {
        private static readonly string _longForm = nameof(AssistantMode.LongForm);
        private static readonly string _shortForm = nameof(AssistantMode.ShortForm);

        private readonly IAssistantModeSettingsStorage _storage;
        private readonly Dictionary<ScopeKey, string> _assistantModes;

        public AssistantModeSettingsProvider(IAssistantModeSettingsStorage storage)
        {
            _storage = storage;

            // Storage with no map yet starts empty; otherwise its entries are copied into a new
            // dictionary that this class can modify.
            _assistantModes = _storage.AssistantModes == null
                ? new Dictionary<ScopeKey, string>()
                : _storage.AssistantModes.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// The lookup yields None when the element's scope has no entry, and Some of the converted
        /// mode when it does.
        /// </summary>
        public Option<AssistantMode> GetPreferredAssistantMode(IElementInfo elementInfo) =>
            ((IDictionary<ScopeKey, string>)_assistantModes)
                .TryGetValue(ScopeKey.FromElementInfo(elementInfo))
                .Map(FromPersistableMode);

        public void SetPreferredAssistantMode(AssistantMode mode, IElementInfo elementInfo)
        {
            _assistantModes[ScopeKey.FromElementInfo(elementInfo)] = ToPersistableMode(mode);
            // Storage receives the full map after every change, not just the entry that changed.
            _storage.AssistantModes = _assistantModes;
        }

        private static string ToPersistableMode(AssistantMode mode) => mode switch
        {
            AssistantMode.LongForm => _longForm,
            _ => _shortForm
        };

        /// <summary>
        /// Only the exact string "LongForm" maps back to LongForm; "ShortForm", "ShortFormFeed" or
        /// any unknown text all read as ShortForm.
        /// </summary>
        private static AssistantMode FromPersistableMode(string persistableMode) => persistableMode switch
        {
            var mode when mode == _longForm => AssistantMode.LongForm,
            _ => AssistantMode.ShortForm
        };
    }
}
