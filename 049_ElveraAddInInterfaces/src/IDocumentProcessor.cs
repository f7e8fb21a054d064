/*
 * Drives alert handling for one document and extends IDocumentState with the actions a user takes.
 * Ignore, replace, mute, add-to-dictionary and focus each run as a task that returns a typed
 * result, and focus also takes a desired top position. Alerts and sub-alerts are paged in blocks:
 * the observable Can... properties report whether a next or previous block exists before the
 * matching Show... task is run. Host events such as selection, window size and settings changes
 * come in through the On... methods, and processing can be disabled, re-enabled, shut down or
 * stopped from submitting.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LanguageExt;
    using Elvera.AddIn.Interfaces.MultiRangeAlerts;
    using Batteries;
    using NetOffice.WordApi;
    using Selection = NetOffice.WordApi.Selection;
    using Elvera.AddIn.Interfaces.ToneDetector;
    using System.Reactive.Subjects;

    public interface IDocumentProcessor : IDocumentState
    {
        bool IsMutedCategoriesInitialized { get; }

        Task<IgnoreResult> IgnoreAlert(IAlert alert);
        /// <summary>
        /// Each tuple pairs a multirange alert with the alternative chosen for it, so one call can
        /// carry several alert and alternative pairs under a single replacementLabel.
        /// </summary>
        Task<ReplaceResult> ReplaceAlert(IAlert alert, string replacementLabel, IList<Tuple<IMultirangeAlert, IAlternative>> replacements);
        Task<MuteResult> MuteAlert(IAlert alert);

        void SendEmotionFeedback(IEmotion emotion, EmotionFeedback userFeedback);
        Task<MuteResult> UnMuteCategories(Seq<string> categoryNames);
        IEnumerable<MutedCategoryInfo> GetMutedCategoryInfos();
        /// <summary>
        /// Emits a named tuple for each change, naming the category and the muting operation
        /// applied to it.
        /// </summary>
        IObservable<(string category, CategoryMutingOperation operation)> MutedCategoryChanges { get; }
        Task<AddToDictionaryResult> AddToDictionary(IAlert alert);
        Task<FocusAlertResult> FocusAlert(IAlert alert, ISubAlert subAlert, int desiredAlertTop);
        IObservableProperty<bool> CanShowNextAlertsBlock { get; }
        IObservableProperty<bool> CanShowNextSubAlertsBlock { get; }
        
        Task ShowNextAlertsBlock();
        Task ShowNextSubAlertsBlock(int? desiredTop = null);
        IObservableProperty<bool> CanShowPrevAlertsBlock { get; }
        IObservableProperty<bool> CanShowPrevSubAlertsBlock { get; }
        
        Task ShowPrevAlertsBlock();
        Task ShowPrevSubAlertsBlock(int? desiredTop = null);

        Task DisableProcessing();
        Task EnableProcessing();

        Task ShutDown();
        Task DisableSubmitting();

        IEnumerable<ContextMenuItem> GetContextMenuItemsForSelection(Selection sel);
        void OnDocumentSelectionChanged(Selection sel);
        void OnWindowSizeChanged(int left, int top, int width, int height);
        void OnCheckingSettingsChanged(ICheckingSettings newSettings);

        void ScrollDocumentView(int lines);
        Task ScheduleMainThreadWork(Action work);

        void CommitLastAction();
    }
}
