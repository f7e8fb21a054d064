using System;
using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Desktop.Attachment.Focus
{
    public sealed class ElementInfo : IElementInfo
    {
        public ElementInfo(string executableName, string executableDescription, Version executableVersion,
            string elementName, IReadOnlyList<AutomationPathItem> automationPath, string url = null,
            Option<string> pluginInstanceId = default)
        {
            ExecutableName = executableName;
            ExecutableDescription = executableDescription;
            ExecutableVersion = executableVersion;
            ElementName = elementName;
            AutomationPath = automationPath;
            Url = url;
            PluginInstanceId = pluginInstanceId;
            Domain = url != null && Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host : null;
        }

        public string ExecutableName { get; }

        public string DewebviewfiedExecutableName => ExecutableName;

        public string ExecutableDescription { get; }

        public Version ExecutableVersion { get; }

        public string ElementName { get; }

        public IReadOnlyList<AutomationPathItem> AutomationPath { get; }

        public string Domain { get; }

        public string Url { get; }

        public string Moniker => Domain ?? ExecutableName;

        public Option<string> PluginInstanceId { get; }
    }
}
