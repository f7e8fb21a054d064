/*
 * Builds an emotion-state view model around one emotion from a fixed four-item sample. The base
 * constructor receives a URL builder mock, null, a no-op feedback callback and false. It follows
 * the brand variant, but it passes false both to the base constructor and to ToneEmotions.Create,
 * and it picks a different index.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.ToneDetector;
using Elvera.Api.Data;
using Microsoft.FSharp.Collections;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class ToneDetectorEmotionStateViewModelMock : ToneDetectorEmotionStateViewModel
    {
        public ToneDetectorEmotionStateViewModelMock() : base(new UrlBuilderMock(),
                                                          null,
                                                          CreateTestEmotion(),
                                                          (emotion, userFeedback) => { },
                                                          false)
        {
        }

        private static IEmotion CreateTestEmotion()
        {
            bool matches = false;
            // None of these entries has a label or description. They are listed in falling score
            // order, 0.8 to 0.1, and index 1 of the result is taken, which is optimistic if Create
            // keeps that order.
            return ToneEmotions.Create(new Emotions(ListModule.OfSeq(new List<Emotion>
                                                    {
                                                        new Emotion("confident", "🤝", 0.8, null, null),
                                                        new Emotion("optimistic",   "✌", 0.5, null, null),
                                                        new Emotion("formal",    "😎", 0.3, null, null),
                                                        new Emotion("angry",     "😡",  0.1, null, null),
                                                    })),
                matches, null).Emotions.ToList()[1];
        }
    }
}
