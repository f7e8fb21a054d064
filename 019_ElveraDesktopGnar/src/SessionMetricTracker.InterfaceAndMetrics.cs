/*
 * Defines the contract for a tracker that gathers one editing session's metrics. Callers read
 * counters as SessionMetric values, read session context such as platform, browser, location,
 * primary UI type and field size, and drive per-UI-type timers through paired start and end calls.
 * The enums name the metric kinds: session metrics sent with the session report, user interaction
 * events, and premium awareness events whose wire names are set by MetricName attributes.
 */
using System.Windows;

using Elvera.Services.Felog.Femetrics;
using Elvera.Services.Felog.Metrics;
using Elvera.Utils;

using JetBrains.Annotations;

using LanguageExt;

using NLog;

namespace Elvera.Desktop.Gnar
{
	public interface ISessionMetricTracker
	{
		/// <summary>
		/// Each counter is exposed only through a getter, so callers change its value through the
		/// SessionMetric instance and never replace the instance itself.
		/// </summary>
		SessionMetric TypedCharsCount { get; }
		SessionMetric OutOfSyncCount { get; }
		SessionMetric AlertsApplyMissedInline { get; }
		SessionMetric AlertsApplyMissedAssistant { get; }
		SessionMetric AlertsShownInline { get; }
		SessionMetric AlertsAcceptedInline { get; }
		SessionMetric AlertsIgnoredInline { get; }
		SessionMetric AlertsAcceptedRevision { get; }
		SessionMetric AlertsIgnoredRevision { get; }
		/// <summary>
		/// The AI writing's texts the user asked to insert.
		/// </summary>
		SessionMetric AlertsAcceptedGGOInserts { get; }
		SessionMetric EmotionsShown { get; }
		SessionMetric EmotionsClicked { get; }
		SessionMetric FinalTextLength { get; }
		SessionMetric AutocorrectTriggered { get; }
		SessionMetric AutocorrectReverted { get; }
		SessionMetric AutocorrectPopupsShown { get; }
		SessionMetric KeyTakeawayHeatmapTextEdited { get; }
		SessionMetric AlertTextCorruptionCount { get; }
		SessionMetric SnippetTextCorruptionCount { get; }
		SessionMetric FreePremiumAlertsAvailable { get; }
		SessionMetric AlertInsertTextCorruptionCount { get; }
		SessionMetric AlertDeleteTextCorruptionCount { get; }
		SessionMetric ApplyStatusFailCount { get; }
		SessionMetric ApplyStatusUnknownCount { get; }
		SessionMetric ApplyStatusSuccessCount { get; }
		SessionMetric ApplyStatusCorruptedCount { get; }
		SessionMetric ApplyStatusNotSuccessCount { get; }
		SessionMetric AbortApplyOnTextMismatchCount { get; }
		SessionMetric AbortedApplyCount { get; }
		SessionMetric AbortedApplyOnRebaseCount { get; }
		SessionMetric RebaseOnApplyCount { get; }
		SessionMetric Accessible2KeyboardSimulationSelectionCount { get; }
		SessionMetric Accessible2LongKeyboardSimulationSelectionCount { get; }
		/// <summary>
		/// These context values are read-only here, so they can only be filled through setup calls
		/// such as SetAppSessionInfo and SetInputFieldSize.
		/// </summary>
		AppPlatformType AppPlatformType { get; }
		BrowserType BrowserType { get; }
		LocationType LocationType { get; }
		UiTypeWithInline PrimaryUIType { get; }
		(int height, int width) FieldSize { get; }
		/// <summary>
		/// These two flags are the only settable properties, so callers assign them directly
		/// instead of going through a SessionMetric counter.
		/// </summary>
		bool BrandToneShown { get; set; }
		bool BrandToneClicked { get; set; }
		int SessionDuration { get; }
		/// <summary>
		/// Unlike the int SessionDuration, these per-UI-type times are nullable, so a time can be
		/// absent rather than being reported as zero.
		/// </summary>
		int? TimeSpentInInline { get; }
		int? TimeSpentInShortForm { get; }
		int? TimeSpentInLongForm { get; }
		int? TimeSpentInCheetah { get; }
		
		// setup
		void StartSession();
		void CalculateTimeSpentInUITypes();
		void ReportAllAndReset();
		/// <summary>
		/// The JetBrains NotNull annotation marks null as invalid for code analysis, but it adds no
		/// runtime check by itself.
		/// </summary>
		void SetAppSessionInfo([NotNull] AppSessionInfo appSessionInfo);
		void SetInputFieldSize(Rect fieldSizeInPoints);
		void InitializeMetricCollector(IMetricCollector metricCollector);
		
		// session timer
		void InlineStart();
		/// <summary>
		/// Each UI type has its own start and end pair, and each pair feeds the matching
		/// TimeSpentIn property.
		/// </summary>
		void InlineEnd();
		void ShortFormStart();
		void ShortFormEnd();
		void LongFormStart();
		void LongFormEnd();
		void CheetahStart();
		void CheetahEnd();
	}

	/// <summary>
	/// To track metrics that aren't storaged in <see cref="IMetricCollector" />. This metrics would be sent with session report
	/// </summary>
	[PublicAPI]
	public enum SessionMetricType
	{
		/// <summary>
		/// The members have implicit values that follow their declared order, so inserting or
		/// reordering members changes the numbers of all later members, while appending, as with
		/// AlertsAcceptedGGOInserts, leaves the existing values unchanged.
		/// </summary>
		TypedCharsCount,
		OutOfSyncCount,
		AlertsApplyMissedInline,
		AlertsApplyMissedAssistant,
		AlertsShownInline,
		AlertsAcceptedInline,
		AlertsIgnoredInline,
		AlertsAcceptedRevision,
		AlertsIgnoredRevision,
		EmotionsShown,
		EmotionClicked,
		FinalTextLength,
		AutocorrectTriggered,
		AutocorrectReverted,
		AutocorrectPopupsShown,
		KeyTakeawayHeatmapTextEdited,
		AlertTextCorruptionCount,
		SnippetTextCorruptionCount,
		AlertInsertTextCorruptionCount,
		AlertDeleteTextCorruptionCount,
		FreePremiumAlertsAvailable,
		AbortApplyOnTextMismatchCount,
		AbortedApplyCount,
		AbortedApplyOnRebaseCount,
		RebaseOnApplyCount,
		ApplyStatusFailCount,
		ApplyStatusUnknownCount,
		ApplyStatusSuccessCount,
		ApplyStatusCorruptedCount,
		ApplyStatusNotSuccessCount,
		Accessible2KeyboardSimulationSelectionCount,
		Accessible2LongKeyboardSimulationSelectionCount,
		AlertsAcceptedGGOInserts,
	}

	/// <summary>
	/// This enum is internal, so it is visible only within this assembly, unlike the public
	/// SessionMetricType.
	/// </summary>
	internal enum UserInteractionMetric
	{
		AssistantShow,
		Uninstall,
		EmogenieShow,
		EmogenieReportShow,
		ManualUpdatePopupShow,
		UpdatePopupShow,
		InstallExtensionPopupButtonClick,
		BrowserExtensionModeChanged,
		InstallerLaunch,
		InstallerFinish,
		LogInFormSuccess,
		SignUpFormSuccess,
		SettingsView,
		SnippetInsert,
		SnippetZeroStateScreenShow,
		TakeawaysViewed,
		TakeawaysHeatmapViewed,
		TakeawaysMainPointViewed,
		UserSwitchedToAnonymous,
		AssistantModeChange,
		EmogenieGButtonClick,
		KnowledgeHubRelatedMaterialsClick,
		KnowledgeHubPointPeopleClick,
		KnowledgeHubFeatureToggleClick,
		KnowledgeHubSuggestEditButtonClick,
		AlertViewed,
		SessionEnd,
		KnowledgeHubOnboardingStepInteraction,
		IterableInAppMessageOpen,
		IterableInAppMessageRead,
		IterableInAppMessageClose,
		IterableWindowClose,
	}

	internal enum PremiumAwarenessFeatureMetric
	{
		/// <summary>
		/// The MetricName attribute gives each member an explicit snake_case name, so the C# member
		/// name can be changed without changing that string.
		/// </summary>
		[MetricName("get_premium_button_clicks")] GetPremiumButtonClicks,
		[MetricName("get_premium_button_shows")] GetPremiumButtonShows,
	}
}
