/*
 * Supplies a tone detector view model filled with fixed sample data. Four emotions are wrapped by
 * ToneEmotions.Create with matches set to true, placed in an ObservableProperty, and passed to the
 * base constructor. The other arguments are a URL builder mock, null, a no-op feedback callback
 * and a long name string.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.ToneDetector;
using Elvera.Api.Data;
using Elvera.Batteries;
using Microsoft.FSharp.Collections;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class BrandToneDetectorViewModelMock : ToneDetectorViewModel
    {
        public BrandToneDetectorViewModelMock() : base(new UrlBuilderMock(),
                                                       null,
                                                       CreateTestData(),
                                                       (emotion, userFeedback) => { },
                                                       "example of superlong name that may not have fit here")
        {
        }

        private static ObservableProperty<IToneEmotions> CreateTestData()
        {
            bool matches = true;
            // Angry scores highest here at 0.9 and is the only entry with a description, while
            // formal alone has a null label. The true after the Create call is the
            // ObservableProperty's second constructor argument, not part of the emotion data.
            return new ObservableProperty<IToneEmotions>(ToneEmotions.Create(new Emotions(ListModule.OfSeq(new List<Emotion>
            {
                new Emotion("confident", "🤝", 0.5, "on", string.Empty),
                new Emotion("angry", "😡", 0.9, "off", @"Be careful coming off hostile. This is the quickest way to lose customers."),
                new Emotion("formal", "😎", 0.1, null, string.Empty),
                new Emotion("optimistic", "✌", 0.3, "on", string.Empty),
            })),
                matches, null), true);
        }
    }
}
