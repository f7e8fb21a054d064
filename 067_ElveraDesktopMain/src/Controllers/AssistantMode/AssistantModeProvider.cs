/*
 * Picks the assistant mode for a focused element and records the user's preferred mode for that
 * element. GetAssistantMode returns ShortForm for every element and ignores both experiment flags,
 * and CanToggleAssistantMode always reports false. Preferences are delegated to the settings
 * provider, which keys them by the element's scope, and PreferredAssistantModeChanged fires only
 * when the stored value actually changes.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Features;

namespace Elvera.Desktop.Main.Controllers.AssistantMode
{
    public class AssistantModeProvider : IAssistantModeProvider
    {
        private const string _winWordExe = "winword.exe";
        private const string _wordOnline = "Word Online";
        private const string _atlassianNet = "atlassian.net";
        private const string _confluenceWiki = "wiki";

        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private readonly IAssistantModeSettingsProvider _settingsProvider;

        private readonly HashSet<string> _longFormSupportedDomain = new HashSet<string>
        {
            "substack.com",
            "notion.so",
            "medium.com"
        };

        private readonly HashSet<string> _longFormSupportedMonikers = new HashSet<string>
        {
            _wordOnline,
            _winWordExe,
            "notion.exe",
            "scrivener.exe"
        };

        public AssistantModeProvider(
            IFeatureAvailabilityProvider featureAvailabilityProvider, IAssistantModeSettingsProvider settingsProvider)
        {
            this._featureAvailabilityProvider = featureAvailabilityProvider;
            this._settingsProvider = settingsProvider;
        }

        public event Elvera.Common.Batteries.Events.Event PreferredAssistantModeChanged;

        public bool CanToggleAssistantMode()
        {
            return false;
        }

        public AssistantMode GetAssistantMode(
            IElementInfo elementInfo,
            bool enrollInLongFormExperiment,
            bool enrollInSduiFeedExperiment)
        {
            return AssistantMode.ShortForm;
        }

        public void SetPreferredAssistantMode(IElementInfo elementInfo, AssistantMode assistantMode)
        {
            // An unset preference comes back as None, which never equals a mode, so the first
            // choice made for a scope is always stored and announced.
            if (this._settingsProvider.GetPreferredAssistantMode(elementInfo) != assistantMode)
            {
                this._settingsProvider.SetPreferredAssistantMode(assistantMode, elementInfo);
                // Raised after the store is updated, so handlers that read the preference see the
                // new value; with no subscribers nothing is invoked.
                PreferredAssistantModeChanged?.Invoke();
            }
        }

        private bool IsWordExe(IElementInfo elementInfo) => elementInfo.ExecutableName == _winWordExe;

        private bool IsConfluence(IElementInfo elementInfo)
        {
            // A null URL counts as no match; otherwise "wiki" may appear anywhere in the URL.
            return IsSubdomain(elementInfo.Domain, _atlassianNet) && (elementInfo.Url?.Contains(_confluenceWiki) ?? false);
        }

        private bool IsSubdomain(string elementInfoDomain, string baseDomain)
        {
            // For example, "team.atlassian.net" matches through the dotted suffix, while
            // "notatlassian.net" does not; a null domain returns false.
            return elementInfoDomain == baseDomain || (elementInfoDomain?.EndsWith("." + baseDomain) ?? false);
        }
    }
}
