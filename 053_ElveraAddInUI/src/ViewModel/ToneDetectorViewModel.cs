/*
 * Takes a one-time snapshot of the current tone emotions at construction: it builds per-emotion
 * child view models and reads the logo, brand tone flag and level. Later changes to the observable
 * property are not read. The Close and AutoClose commands only report tracking events. A
 * window-opened event is reported as soon as construction finishes. Dispose disposes each child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.Batteries;
using JetBrains.Annotations;
using LanguageExt;
using ReactiveUI;
using Unit = System.Reactive.Unit;

namespace Elvera.AddIn.UI.ViewModel
{
    /// <summary>
    /// View model of <see cref="ToneDetectorView"/>
    /// </summary>
    public class ToneDetectorViewModel : ReactiveObject, IToneDetectorViewModel
    {
        [NotNull]
        public IEnumerable<IToneDetectorEmotionStateViewModel> Emotions { get; }

        public bool BrandTonesEnabled { get; }

        public BrandToneLevel BrandToneLevel { get; }

        public Option<string> InstitutionLogo { get; }

        [NotNull]
        public string InstitutionName { get; }

        [NotNull]
        public ReactiveCommand<Unit, Unit> Close { get; }

        [NotNull]
        public ReactiveCommand<Unit, Unit> AutoClose { get; }

        public ToneDetectorViewModel(
            [NotNull] IEmotionUrlBuilder urlBuilder,
            [NotNull] IDocumentSpecificTrackingClient tracking,
            [NotNull] IObservableProperty<IToneEmotions> emotions,
            [NotNull] Action<IEmotion, EmotionFeedback> feedbackAction,
            [NotNull] string institutionName)
        {
            // A null property or value leaves brand tones disabled, an empty emotion list, no logo
            // and level 0.
            BrandTonesEnabled = emotions?.Value?.BrandTonesEnabled ?? false;
            // With brand tones enabled, emotions sort by label descending and then by intensity.
            // When disabled, every item gets the same default key, so only intensity decides the
            // order.
            Emotions = emotions?.Value?.Emotions
                .OrderByDescending(em => BrandTonesEnabled ? em.BrandToneLabel : default(BrandToneLabel))
                .ThenByDescending(em => em.IntensityLevel)
                .Map(em => new ToneDetectorEmotionStateViewModel(urlBuilder, tracking, em, feedbackAction, BrandTonesEnabled))
                .ToList()
                 ?? new List<ToneDetectorEmotionStateViewModel>();

            InstitutionLogo = emotions?.Value?.InstitutionLogo ?? Option<string>.None;
            InstitutionName = institutionName;
            BrandToneLevel = emotions?.Value?.BrandToneLevel ?? 0;

            Close = ReactiveCommand.Create(() => tracking.ToneDetector.TrackCloseWindowsClicked());
            AutoClose = ReactiveCommand.Create(() => tracking.ToneDetector.TrackWindowAutoClosed());
            // Must run after Emotions and BrandTonesEnabled are assigned, because the tracking
            // call reads both.
            TrackUserOpenedToneDetectorWindow(tracking);
        }

        /// <inheritdoc />
        public void Dispose() => Emotions.Iter(x => x.Dispose());

        private void TrackUserOpenedToneDetectorWindow(IDocumentSpecificTrackingClient tracking)
        {
            // Each emotion's brand label is sent only when brand tones are enabled; otherwise None
            // is sent.
            var toneEmotions = Emotions
                .Select(e => new Tuple<string, Microsoft.FSharp.Core.FSharpOption<BrandToneLabel>>(e.Name, BrandTonesEnabled ? e.BrandToneLabel : Microsoft.FSharp.Core.FSharpOption<BrandToneLabel>.None));
            tracking.ToneDetector.TrackWindowOpened(BrandTonesEnabled, Emotions.Count(), toneEmotions);
        }
    }
}
