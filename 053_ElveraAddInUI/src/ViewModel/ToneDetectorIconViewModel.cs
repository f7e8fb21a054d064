/*
 * Derives the tone-detector icon state (emoji URI, logo URI, hint text, and availability and
 * off-brand flags) from a document-length stream and a detected-emotions stream. Both streams are
 * moved to the dispatcher scheduler and seeded with zero length and an empty emotion set, so
 * CombineLatest emits at once. Each combined pair recomputes every property as a side effect.
 * Invalidated signals a change in any of four displayed properties, and Dispose releases the one
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.ToneDetector;
using Elvera.AddIn.UI.Resources;
using Elvera.Api.Data;
using Elvera.Batteries;
using JetBrains.Annotations;
using LanguageExt;
using ReactiveUI;
using static LanguageExt.Prelude;
using Unit = System.Reactive.Unit;

namespace Elvera.AddIn.UI.ViewModel
{
    public class ToneDetectorIconViewModel : ReactiveObject, IToneDetectorIconViewModel
    {
        /// <summary>
        /// Texts shorter than this show the too-short hint, even when emotions were detected.
        /// </summary>
        private const int MinimumTextLength = 120;

        private readonly CompositeDisposable subscriptions;

        private Uri emojiIconUri;
        private Uri institutionLogoIconUri;
        private string iconHint;
        private bool isEmotionAvailable;
        private IObservable<Unit> invalidated;
        private bool isOffBrandTone;

        public ToneDetectorIconViewModel(
            [NotNull] IEmotionUrlBuilder emotionUrlBuilder,
            [NotNull] IObservable<IToneEmotions> documentEmotions,
            [NotNull] IObservable<Option<int>> documentLength,
            [NotNull] IScheduler dispatcherScheduler)
        {
            Guard.ArgumentNotNull(emotionUrlBuilder, nameof(emotionUrlBuilder));

            var subscriptions = new CompositeDisposable();
            subscriptions.Add(
                documentLength
                    .ObserveOn(dispatcherScheduler)
                    .StartWith(0)
                    .CombineLatest(
                        documentEmotions
                            .ObserveOn(dispatcherScheduler)
                            .StartWith(ToneEmotions.Create(new Emotions(
                                Microsoft.FSharp.Collections.FSharpList<Elvera.Api.Data.Emotion>.Empty,
                                Microsoft.FSharp.Core.FSharpOption<bool>.None,
                                Microsoft.FSharp.Core.FSharpOption<string>.None))),
                        (docLength, toneEmotions) =>
                        {
                            // A missing length counts as 0, which falls below the minimum and
                            // yields the too-short hint.
                            var textLength = docLength.IfNone(0);
                            // A null emotions value is treated as an empty list, which leads to
                            // the not-available branch.
                            var emotions = toneEmotions?.Emotions.ToList() ?? new List<IEmotion>();

                            // For example, a length of 50 gives TextTooShort whatever the emotions
                            // are, while a length of 200 with no emotions gives
                            // ToneIsNotAvailable.
                            if (textLength < MinimumTextLength || emotions.Count == 0)
                            {
                                IconHint = textLength < MinimumTextLength
                                    ? Resources.Properties.Resources.ToneDetectorIconViewModel_Hint_TextTooShort
                                    : Resources.Properties.Resources.ToneDetectorIconViewModel_Hint_ToneIsNotAvailable;
                                EmojiIconUri = null;
                                InstitutionLogoIconUri = null;
                                IsEmotionAvailable = false;
                                IsOffBrandTone = false;
                            }
                            else
                            {
                                IsEmotionAvailable = true;
                                // Confidence must be strictly above 0.5, so an Off-labelled
                                // emotion at exactly 0.5 does not make the tone off-brand.
                                IsOffBrandTone = emotions.Any(e => e.BrandToneLabel == BrandToneLabel.Off && e.Confidence > 0.5);

                                // When the tone is off-brand, the strongest Off emotion wins even
                                // if another emotion is more confident. For example, A at 0.9 (not
                                // Off) and B at 0.6 (Off) selects B. First() cannot fail here,
                                // because the list is non-empty and the off-brand filter matched
                                // at least one item.
                                var maxEmotion = IsOffBrandTone
                                    ? emotions.Where(e => e.BrandToneLabel == BrandToneLabel.Off && e.Confidence > 0.5).OrderByDescending(e => e.Confidence).First()
                                    : emotions.OrderByDescending(e => e.Confidence).First();
                                (EmojiIconUri, InstitutionLogoIconUri) = CalculateIconsUris(emotionUrlBuilder, toneEmotions, maxEmotion, IsOffBrandTone);
                                // Passes the total emotion count, not the off-brand subset, so the
                                // "more tones" suffix counts every other emotion.
                                IconHint = CalculateHint(emotions.Count, maxEmotion, IsOffBrandTone);
                            }

                            return Unit.Default;
                        })
                    .SubscribeOn(dispatcherScheduler)
                    .Subscribe());

            this.subscriptions = subscriptions;
        }

        /// <summary>
        /// Created lazily on first access and then reused; changes to IsOffBrandTone alone do not
        /// fire it.
        /// </summary>
        public IObservable<Unit> Invalidated => invalidated ?? (invalidated = this.WhenAnyValue(x => x.EmojiIconUri, x => x.InstitutionLogoIconUri, x => x.IconHint, x => x.IsEmotionAvailable, (a, b, c, d) => Unit.Default));

        public Uri EmojiIconUri
        {
            get => emojiIconUri;
            private set => this.RaiseAndSetIfChanged(ref emojiIconUri, value);
        }

        public Uri InstitutionLogoIconUri
        {
            get => institutionLogoIconUri;
            private set => this.RaiseAndSetIfChanged(ref institutionLogoIconUri, value);
        }

        public string IconHint
        {
            get => iconHint;
            private set => this.RaiseAndSetIfChanged(ref iconHint, value);
        }

        public bool IsEmotionAvailable
        {
            get => isEmotionAvailable;
            private set => this.RaiseAndSetIfChanged(ref isEmotionAvailable, value);
        }

        public bool IsOffBrandTone
        {
            get => isOffBrandTone;
            private set => this.RaiseAndSetIfChanged(ref isOffBrandTone, value);
        }

        /// <inheritdoc />
        public void Dispose() => subscriptions?.Dispose();

        /// <summary>
        /// The emoji comes from the chosen emotion. The institution logo URI is produced only when
        /// the tone is off-brand and a logo string exists; otherwise it is null.
        /// </summary>
        private (Uri emojiIcon, Uri institutionLogoIcon) CalculateIconsUris(
            IEmotionUrlBuilder emotionUrlBuilder,
            IToneEmotions toneEmotions,
            IEmotion maxEmotion,
            bool isOffTone)
        {
            var emojiIconUri = emotionUrlBuilder.Generate(maxEmotion.Emoji);
            var institutionLogoIconUri =
                toneEmotions.InstitutionLogo.Bind(logo => isOffTone
                        ? Some(new Uri(logo))
                        : Option<Uri>.None).IfNoneUnsafe((Uri)null);
            return (emojiIconUri, institutionLogoIconUri);
        }

        /// <summary>
        /// Off-brand tone gets a fixed hint. Otherwise the hint names the top emotion in lower case
        /// and appends a suffix for the rest. With 1 emotion there is no suffix, with 2 the
        /// one-more-tone text is appended, and with 4 the more-tones text is formatted with 3.
        /// </summary>
        private string CalculateHint(int emotionsCount, IEmotion maxEmotion, bool isOffTone)
        {
            if (isOffTone)
            {
                return Resources.Properties.Resources.ToneDetectorIconViewModel_Hint_OffBrandTone;
            }

            var emotionHint = string.Format(Resources.Properties.Resources.ToneDetectorIconViewModel_Hint_MaxEmotion, maxEmotion.Name.ToLowerInvariant());
            if (emotionsCount > 1)
            {
                var anotherEmotionsCount = emotionsCount - 1;
                emotionHint += anotherEmotionsCount == 1
                    ? Resources.Properties.Resources.ToneDetectorIconViewModel_Hint_SeeOneMoreTone
                    : string.Format(Resources.Properties.Resources.ToneDetectorIconViewModel_Hint_SeeMoreTones, anotherEmotionsCount);
            }

            return emotionHint;
        }
    }
}
