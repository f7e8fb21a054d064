using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Elvera.Desktop.Attachment
{
    /// <summary>
    /// Remote configuration of where each integration is on: for each integration kind, the
    /// executables (or "*" for any) it is on in, each with the domains it is on for. A missing or
    /// empty domain list, or one holding "*", means every domain.
    /// </summary>
    public class AttachmentInterfacesConfiguration
    {
        [JsonProperty(Required = Required.Default)]
        public Dictionary<IntegrationKind, Dictionary<string, List<string>>> EnabledIntegrations;

        public bool IsEnabled(IntegrationKind integrationKind, string executableName, string domain)
        {
            if (EnabledIntegrations == null || !EnabledIntegrations.TryGetValue(integrationKind, out var executables))
            {
                return false;
            }

            var entry = executables.FirstOrDefault(x => x.Key == "*" ||
                string.Equals(x.Key, executableName, StringComparison.OrdinalIgnoreCase));
            if (entry.Key == null)
            {
                return false;
            }

            return entry.Value == null || entry.Value.Count == 0 || entry.Value.Contains("*") ||
                   (domain != null && entry.Value.Contains(domain));
        }
    }
}
