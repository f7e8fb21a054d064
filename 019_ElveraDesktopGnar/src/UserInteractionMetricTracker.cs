/*
 * Counts interface and lifecycle events such as assistant shows, settings views, installs,
 * sign-ins and in-app messages. A static constructor creates one event-count Metric per
 * UserInteractionMetric value. Each public method reports a single event through the inherited
 * Report, optionally with labels, and SetAppSessionInfo sets the executable and domain as the
 * inherited DefaultLabels.
 */
namespace Elvera.Desktop.Gnar
{
    using System;
    using System.Collections.Generic;
    using Elvera.Services.Felog.Femetrics;

    internal class UserInteractionMetricTracker : EventCountMetricTrackerBase<UserInteractionMetric>
    {
        /// <summary>
        /// Static and built once, so every instance resolves the same Metric objects.
        /// </summary>
        private static readonly Dictionary<UserInteractionMetric, Metric> _metrics;

        static UserInteractionMetricTracker()
        {
            _metrics = new Dictionary<UserInteractionMetric, Metric>();

            foreach (var userInteractionMetric in Enum.GetValues(typeof(UserInteractionMetric)))
            {
                // For example Uninstall becomes WindowsExtension_UserInteraction_Uninstall; the
                // name comes straight from the enum member, and no MetricName attribute is
                // consulted.
                var metricName = $"WindowsExtension_UserInteraction_{(UserInteractionMetric)userInteractionMetric}";
                var metric = new Metric(name: metricName, type: MetricType.EventCount);
                _metrics.Add(key: (UserInteractionMetric)userInteractionMetric, value: metric);
            }
        }

        protected override Metric GetMetric(UserInteractionMetric metricType)
        {
            // Every defined value is in the map; only an undefined cast value makes the indexer
            // throw.
            return _metrics[metricType];
        }

        public void SetAppSessionInfo(AppSessionInfo appSessionInfo)
        {
            // A new dictionary replaces the previous defaults instead of merging into them; a null
            // Domain is stored as a null label value.
            DefaultLabels = new Dictionary<string, string>
            {
                { CoreMetricLabels.Executable, appSessionInfo.Executable },
                { CoreMetricLabels.Domain, appSessionInfo.Domain },
            };
        }

        public void AssistantShow(AssistantShowSource source)
        {
            // The enum value itself is passed as the label value, through a Report overload that
            // takes it without a ToString here.
            Report(UserInteractionMetric.AssistantShow, "Source", source);
        }

        public void LongFormToggleClick(LongFormToggleChoice choice)
        {
            // Only the two known choices report; any other value sends nothing.
            switch (choice)
            {
                case LongFormToggleChoice.LongFormOn:
                    // The label value uses lower camel case here, while SessionMetricTracker
                    // writes LongForm and ShortForm under the same key.
                    Report(UserInteractionMetric.AssistantModeChange, CoreMetricLabels.AssistantUIType, "longForm");
                    break;
                case LongFormToggleChoice.LongFormOff:
                    Report(UserInteractionMetric.AssistantModeChange, CoreMetricLabels.AssistantUIType, "shortForm");
                    break;
            }
        }

        public void Uninstall()
        {
            Report(UserInteractionMetric.Uninstall);
        }

        public void EmogenieShow(bool isBrandTone)
        {
            // The flag is sent via bool.ToString, so the label value is True or False.
            Report(UserInteractionMetric.EmogenieShow, "IsBrandTone", isBrandTone.ToString());
        }

        public void EmogenieReportShow()
        {
            Report(UserInteractionMetric.EmogenieReportShow);
        }

        public void EmogenieGButtonClick(bool isBrandTone)
        {
            Report(UserInteractionMetric.EmogenieGButtonClick, "IsBrandTone", isBrandTone.ToString());
        }

        public void ManualUpdatePopupShow()
        {
            Report(UserInteractionMetric.ManualUpdatePopupShow);
        }

        public void UpdatePopupShow()
        {
            Report(UserInteractionMetric.UpdatePopupShow);
        }

        public void InstallExtensionPopupButtonClick(BrowserType browserType)
        {
            this.Report(UserInteractionMetric.InstallExtensionPopupButtonClick, "BrowserType", browserType);
        }

        public void BrowserExtensionModeChanged(BrowserType browserType, BrowserExtensionMode browserExtensionMode)
        {
            // Enum.GetName yields the member name, or null for a value not defined in the enum.
            Report(
                UserInteractionMetric.BrowserExtensionModeChanged,
                labels: new Dictionary<string, string>
                {
                    ["BrowserType"] = Enum.GetName(typeof(BrowserType), browserType),
                    ["BrowserExtensionMode"] = Enum.GetName(typeof(BrowserExtensionMode), browserExtensionMode)
                });
        }

        public void InstallerLaunch()
        {
            Report(UserInteractionMetric.InstallerLaunch);
        }

        public void InstallerFinish()
        {
            Report(UserInteractionMetric.InstallerFinish);
        }

        public void LogInFormSuccess()
        {
            Report(UserInteractionMetric.LogInFormSuccess);
        }

        public void SignUpFormSuccess()
        {
            Report(UserInteractionMetric.SignUpFormSuccess);
        }

        public void SettingsView(Tab tab)
        {
            this.Report(UserInteractionMetric.SettingsView, "Tab", tab);
        }

        public void SnippetInsert()
        {
            Report(UserInteractionMetric.SnippetInsert);
        }

        public void SnippetZeroStateScreenShow()
        {
            Report(UserInteractionMetric.SnippetZeroStateScreenShow);
        }

        public void TakeawaysViewed()
        {
            Report(UserInteractionMetric.TakeawaysViewed);
        }

        public void TakeawaysHeatmapViewed()
        {
            Report(UserInteractionMetric.TakeawaysHeatmapViewed);
        }

        public void TakeawaysMainPointViewed()
        {
            Report(UserInteractionMetric.TakeawaysMainPointViewed);
        }

        public void UserSwitchedToAnonymous(string previousUserType, string authIntent)
        {
            // Caller strings go in as given, so null or empty values pass through unchanged.
            Report(
                UserInteractionMetric.UserSwitchedToAnonymous,
                new Dictionary<string, string>
                {
                    ["PreviousUserType"] = previousUserType,
                    ["AuthIntent"] = authIntent,
                });
        }

        public void KnowledgeHubRelatedMaterialsClick()
        {
            Report(UserInteractionMetric.KnowledgeHubRelatedMaterialsClick);
        }

        public void KnowledgeHubPointPeopleClick()
        {
            Report(UserInteractionMetric.KnowledgeHubPointPeopleClick);
        }

        public void KnowledgeHubFeatureToggleClick(State state)
        {
            // The label key is lower-case state, unlike the capitalized keys used elsewhere in
            // this class.
            Report(UserInteractionMetric.KnowledgeHubFeatureToggleClick, new Dictionary<string, string>
            {
                ["state"] = state.AsStringData(),
            });
        }

        public void KnowledgeHubSuggestEditButtonClick()
        {
            Report(UserInteractionMetric.KnowledgeHubSuggestEditButtonClick);
        }

        public void AlertViewed(Dictionary<string, string> labels)
        {
            // The caller's dictionary is handed to Report directly, so its contents alone define
            // the labels.
            Report(UserInteractionMetric.AlertViewed, labels);
        }

        public void SessionEnd(Dictionary<string, string> labels)
        {
            Report(UserInteractionMetric.SessionEnd, labels);
        }

        public void KnowledgeHubOnboardingStepInteraction(string stepName, string eventType)
        {
            // The Step and Event keys carry the caller's strings unchanged.
            Report(UserInteractionMetric.KnowledgeHubOnboardingStepInteraction, new Dictionary<string, string>
            {
                ["Step"] = stepName,
                ["Event"] = eventType,
            });
        }

        public void IterableInAppMessageOpen()
        {
            // Each of the four Iterable methods sends a bare event with no labels.
            Report(UserInteractionMetric.IterableInAppMessageOpen);
        }

        public void IterableInAppMessageRead()
        {
            Report(UserInteractionMetric.IterableInAppMessageRead);
        }

        public void IterableInAppMessageClose()
        {
            Report(UserInteractionMetric.IterableInAppMessageClose);
        }

        public void IterableWindowClose()
        {
            Report(UserInteractionMetric.IterableWindowClose);
        }
    }
}
