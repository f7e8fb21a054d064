/*
 * Supplies vertical-bar rules and sizes from a JSON dynamic config attached to one of two feature
 * treatments. Refresh runs at construction and on every FeatureChanged event, preferring the
 * internal treatment over the general one. It sets the config and an enabled flag, which
 * AreVBarsEnabled, LeftVBarMargin and VBarWidth then read. Sizes are looked up by executable, then
 * by domain within that executable's list, falling back to a "default" entry and finally to a
 * built-in margin of 0 and width of 17.
 */
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Desktop.Attachment;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Gnar.SessionMetrics;
using Elvera.Services.Auth.Data;
using Elvera.Utils.Disposable;
using LanguageExt;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using static LanguageExt.Prelude;
using Elvera.Desktop.Features;

namespace Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration
{
    public class ManakinVBarsConfigurationProvider : DisposableBase, IVBarsConfigurationProvider
    {
        public class ManakinJsonVBarsConfiguration : AttachmentInterfacesConfiguration
        {
            [JsonProperty(Required = Required.Default)]
            public VBarPerExeConfigs PerAppConfigs;

            /// <summary>
            /// Looks up the exe/domain entry and falls back to Default when PerAppConfigs is null
            /// or nothing matches. Example: with {"x.exe": [{IncludedDomains: ["d1"], Config: {2,
            /// 5}}]}, GetConfig("x.exe", "d1") gives margin 2 and width 5, while GetConfig("x.exe",
            /// "d2") goes to Default.
            /// </summary>
            public VBarsJsonConfig GetConfig(string exe, string domain)
            {
                return Optional(PerAppConfigs).Bind(configs => configs.GetConfig(exe, domain))
                    .IfNone(Default);
            }

            /// <summary>
            /// Uses the first entry under the "default" key and ignores its IncludedDomains. That
            /// list must be non-empty, since First throws on an empty list.
            /// </summary>
            private VBarsJsonConfig Default()
            {
                if (PerAppConfigs?.TryGetValue("default", out List<VBarPerDomainsConfig>? defaultConfigs) ?? false)
                    return defaultConfigs.First().Config;

                return new VBarsJsonConfig {LeftVBarMargin = 0, VBarWidth = 17};
            }
        }

        public class VBarPerExeConfigs : Dictionary<string, List<VBarPerDomainsConfig>>
        {
            public Option<VBarsJsonConfig> GetConfig(string exe, string domain)
            {
                // List order matters: the first entry wins if its IncludedDomains is missing,
                // lists the domain, or lists "*". Optional turns a FirstOrDefault null into None.
                if (TryGetValue(exe, out var domainsConfigs))
                {
                    Option<VBarPerDomainsConfig> maybeConfig = Optional(domainsConfigs.FirstOrDefault(
                        x => x.IncludedDomains == null ||
                        x.IncludedDomains.Contains(domain) ||
                        x.IncludedDomains.Contains("*")));
                    return maybeConfig.Map(x => x.Config);
                }
                return None;
            }
        }

        public class VBarPerDomainsConfig
        {
            [JsonProperty(Required = Required.Default)]
            public List<string> IncludedDomains;
            public VBarsJsonConfig Config;
        }

        public class VBarsJsonConfig
        {
            public double LeftVBarMargin;
            public double VBarWidth;
        }

        private static readonly ILogger _logger = LoggingManager.GetLogger<ManakinVBarsConfigurationProvider>();
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private ManakinJsonVBarsConfiguration _configuration;
        private bool _areVBarsEnabled;

        public ManakinVBarsConfigurationProvider(IFeatureAvailabilityProvider fap)
        {
            _featureAvailabilityProvider = fap;
            // The handler is removed through DisposeBag when the provider is disposed.
            _featureAvailabilityProvider.FeatureChanged += Refresh;
            DisposeBag.Add(Disposable.Create(() =>
            {
                _featureAvailabilityProvider.FeatureChanged -= Refresh;
            }));

            Refresh();
        }

        public bool AreVBarsEnabled(AuthStatus authStatus, IElementInfo contextElementInfo)
        {
            // The && order matters: while _areVBarsEnabled is false, _configuration may still be
            // null, and short-circuiting keeps IsElementAllowed from dereferencing it.
            return _areVBarsEnabled && IsAuthStatusAllowed(authStatus) && IsElementAllowed(contextElementInfo);
        }

        public double LeftVBarMargin(string exe, string domain)
        {
            // The null-conditionals give 0 when no treatment config is loaded or the resolved
            // entry has no Config.
            return _configuration?.GetConfig(exe, domain)?.LeftVBarMargin ?? 0;
        }

        public double VBarWidth(string exe, string domain)
        {
            return _configuration?.GetConfig(exe, domain)?.VBarWidth ?? 0;
        }

        private bool IsAuthStatusAllowed(AuthStatus authStatus)
        {
            return authStatus == AuthStatus.LoggedIn;
        }

        private bool IsElementAllowed(IElementInfo contextElementInfo)
        {
            // Delegates to the inherited per-integration check, passing the element's
            // DewebviewfiedExecutableName and Domain.
            return _configuration.IsEnabled(IntegrationKind.Sudio, contextElementInfo.DewebviewfiedExecutableName, contextElementInfo.Domain);
        }

        private void Refresh()
        {
            // The internal treatment is checked first, so its config wins when both treatments are
            // enabled.
            if (_featureAvailabilityProvider.G2VBarsInternalTreatment.IsEnabled)
            {
                var maybeConfig = _featureAvailabilityProvider.G2VBarsInternalTreatment.GetConfig<ManakinJsonVBarsConfiguration>();
                maybeConfig.Match(
                    config =>
                    {
                        _configuration = config;
                        _areVBarsEnabled = true;
                    },
                    () =>
                    {
                        // When the config can't be read, bars are disabled but any _configuration
                        // from an earlier Refresh is kept, so margin and width lookups still use
                        // it.
                        _logger.Debug("Failed to get dynamic config for G2VBarsInternalTreatment");
                        _areVBarsEnabled = false;
                    });
            }
            else if (_featureAvailabilityProvider.G2VBarsTreatment.IsEnabled)
            {
                var maybeConfig = _featureAvailabilityProvider.G2VBarsTreatment.GetConfig<ManakinJsonVBarsConfiguration>();
                maybeConfig.Match(
                    config =>
                    {
                        _configuration = config;
                        _areVBarsEnabled = true;
                    },
                    () =>
                    {
                        _logger.Debug("Failed to get dynamic config for G2VBarsTreatment");
                        _areVBarsEnabled = false;
                    });
            }
            else
            {
                // With neither treatment on, the config is dropped, so size lookups return 0.
                _areVBarsEnabled = false;
                _configuration = null;
            }
        }
    }
}
