/*
 * Presents one detected emotion with its emoji link, name, intensity and brand tone data, and lets
 * the user give like or dislike feedback. Executing FeedbackCommand sends tracking, logs, and
 * calls the supplied feedback action. The command's result then drives the two checked flags,
 * which start from the emotion's stored feedback. The vote buttons stay enabled only while neither
 * flag is set, and Dispose releases the command and all three property helpers.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.Batteries;
using Elvera.Logging;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    using Tracking = Elvera.AddIn.Interfaces.ToneDetector.EmotionFeedback;

    public class ToneDetectorEmotionStateViewModel : ReactiveObject, IToneDetectorEmotionStateViewModel
    {
        private readonly ReactiveUI.ObservableAsPropertyHelper<bool> isUpVoteChecked;
        private readonly ReactiveUI.ObservableAsPropertyHelper<bool> isDownVoteChecked;
        private readonly ReactiveUI.ObservableAsPropertyHelper<bool> isVoteButtonEnabled;

        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<ToneDetectorEmotionStateViewModel>();

        public ToneDetectorEmotionStateViewModel(
            IEmotionUrlBuilder urlBuilder,
            IDocumentSpecificTrackingClient tracking,
            IEmotion emotion,
            Action<IEmotion, Tracking> feedbackAction,
            bool brandTonesEnabled)
        {
            Guard.ArgumentNotNull(urlBuilder, "urlBuilder");
            Emotion = emotion;
            EmojiSource = urlBuilder.Generate(emotion.Emoji);
            Name = emotion.Name;
            Intensity = emotion.IntensityLevel;
            BrandToneLabel = emotion.BrandToneLabel;
            // A missing description becomes an empty string.
            BrandToneDescription = emotion.BrandToneDescription.IfNone(string.Empty);
            // The description opens by default only for the Selected brand tone label.
            this.IsBrandToneDescriptionOpenedByDefault = emotion.BrandToneLabel == BrandToneLabel.Selected;

            FeedbackCommand = ReactiveUI.ReactiveCommand.Create<Tracking, Tracking>(
                userFeedback =>
                {
                    // The brand tone is sent to tracking only when brand tones are enabled;
                    // otherwise an F# None is passed.
                    var brandTone = brandTonesEnabled
                        ? Microsoft.FSharp.Core.FSharpOption<BrandToneLabel>.Some(emotion.BrandToneLabel)
                        : Microsoft.FSharp.Core.FSharpOption<BrandToneLabel>.None;
                    tracking.ToneDetector.TrackToneFeedbackClicked(emotion.Name, brandTone, userFeedback);

                    log.Debug($"Execute '{userFeedback}' feedback command, emoji: {emotion.Emoji}");

                    feedbackAction.Invoke(emotion, userFeedback);
                    // Returning the feedback lets each checked property compare the command result
                    // with its own value.
                    return userFeedback;
                });

            // Builds a checked flag that becomes true after FeedbackCommand returns the given
            // feedback and false after it returns another. Its initial value comes from the
            // emotion's existing feedback, or false if there is none. For example, a stored Like
            // gives IsUpVoteChecked true and IsDownVoteChecked false.
            ReactiveUI.ObservableAsPropertyHelper<bool> createProperty(Tracking feedback, System.Linq.Expressions.Expression<Func<ToneDetectorEmotionStateViewModel, bool>> property)
            {
                return FeedbackCommand
                    .Select(x => x == feedback)
                    .ToProperty(this, property, Emotion.UserFeedback.Select(x => x == feedback).IfNone(false), true);
            }
            this.isUpVoteChecked = createProperty(Tracking.Like, x => x.IsUpVoteChecked);
            this.isDownVoteChecked = createProperty(Tracking.Dislike, x => x.IsDownVoteChecked);
            // Enabled only while neither vote is checked, so after a Like or a Dislike the vote
            // buttons become disabled.
            this.isVoteButtonEnabled = this.WhenAny(x => x.IsUpVoteChecked, x => x.IsDownVoteChecked, (x, y) => !x.Value && !y.Value)
                .ToProperty(this, x => x.IsVoteButtonEnabled, true, false);
        }

        public ReactiveUI.ReactiveCommand<Tracking, Tracking> FeedbackCommand { get; }
        public IEmotion Emotion { get; }
        public System.Uri EmojiSource { get; }
        public string Name { get; }
        public IntensityValues Intensity { get; }
        public BrandToneLabel BrandToneLabel { get; }
        public string BrandToneDescription { get; }
        public bool IsBrandToneDescriptionOpenedByDefault { get; }
        public bool IsUpVoteChecked => this.isUpVoteChecked.Value;
        public bool IsDownVoteChecked => this.isDownVoteChecked.Value;
        public bool IsVoteButtonEnabled => this.isVoteButtonEnabled.Value;

        public void Dispose()
        {
            this.FeedbackCommand.Dispose();
            this.isUpVoteChecked.Dispose();
            this.isDownVoteChecked.Dispose();
            this.isVoteButtonEnabled.Dispose();
        }
    }
}
