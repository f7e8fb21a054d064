/*
 * One detected emotion for display: emoji, name, intensity and brand-tone details. FeedbackCommand
 * takes and yields EmotionFeedback, so subscribers get a feedback value per execution, while the
 * vote flags drive the buttons.
 */
using ReactiveUI;
using System;
using Elvera.AddIn.Interfaces.ToneDetector;

namespace Elvera.AddIn.Interfaces
{
  public interface IToneDetectorEmotionStateViewModel : IDisposable
  {
    Uri EmojiSource { get; }

    string Name { get; }

    IntensityValues Intensity { get; }

    BrandToneLabel BrandToneLabel { get; }

    string BrandToneDescription { get; }

    bool IsBrandToneDescriptionOpenedByDefault { get; }

    ReactiveCommand<EmotionFeedback, EmotionFeedback> FeedbackCommand { get; }

    bool IsDownVoteChecked { get; }

    bool IsUpVoteChecked { get; }

    bool IsVoteButtonEnabled { get; }
  }
}
