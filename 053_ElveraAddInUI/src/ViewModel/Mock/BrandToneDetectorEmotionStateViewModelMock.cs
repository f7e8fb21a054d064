/*
 * Builds an emotion-state view model from a fixed sample of four emotions. The base constructor
 * receives a URL builder mock, null as its second argument, one chosen emotion, a feedback
 * callback that does nothing, and true. The emotion is made in a static helper because a
 * constructor initializer can only call static members before the instance exists.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.ToneDetector;
using Elvera.Api.Data;
using Microsoft.FSharp.Collections;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class BrandToneDetectorEmotionStateViewModelMock : ToneDetectorEmotionStateViewModel
    {
        public BrandToneDetectorEmotionStateViewModelMock() : base(
            new UrlBuilderMock(),
            null,
            CreateTestEmotion(),
            (emotion, userFeedback) => { },
            true)
        {
        }

        private static IEmotion CreateTestEmotion()
        {
            bool matches = true;
            // Only the angry entry carries a description, and formal has a null label. Index 0 of
            // the Emotions that Create returns is taken, so the entry shown depends on the order
            // Create yields.
            return ToneEmotions.Create(new Emotions(ListModule.OfSeq(new List<Emotion>
                                                    {
                                                        new Emotion("angry", "😡", 0.5, "off", @"Be careful coming off hostile. This is the quickest way to lose customers. Very long description."),
                                                        new Emotion("confident", "🤝", 0.8, "on", string.Empty),
                                                        new Emotion("formal", "😎", 0.3, null, string.Empty),
                                                        new Emotion("optimistic", "✌", 0.1, "on", string.Empty),
                                                    })),
                matches, null).Emotions.ToList()[0];
        }
    }
}
