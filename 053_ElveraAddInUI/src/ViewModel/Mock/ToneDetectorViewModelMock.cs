/*
 * Constructs a ToneDetectorViewModel from fixed inputs. These are an icon URL builder that reuses
 * EmotionUrlBuilder.CalculateCode with a hard-coded base address, four sample emotions, a callback
 * that ignores both of its arguments, and null for the two other dependencies.
 */
using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.ToneDetector;
using Elvera.Api.Data;
using Elvera.Batteries;
using IEmotionUrlBuilder = Elvera.AddIn.Interfaces.IEmotionUrlBuilder;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
  public class ToneDetectorViewModelMock : ToneDetectorViewModel
  {
    public ToneDetectorViewModelMock()
      : base(new UrlBuilderMock(), null,
             CreateTestData(),
             (_1, _2) => { },
             null)
    {
    }

    static ObservableProperty<IToneEmotions> CreateTestData()
    {
      bool flag = false;
      // The C# list becomes an F# list through ListModule.OfSeq before Emotions is built. The four
      // scores add up to 1.0, and the last one alone is 0.8.
      return new ObservableProperty<IToneEmotions>(Elvera.AddIn.Model.ToneDetector.ToneEmotions.Create(new Elvera.Api.Data.Emotions(Microsoft.FSharp.Collections.ListModule.OfSeq<Elvera.Api.Data.Emotion>(new List<Emotion>
      {
        new Emotion("confident", "🤝", 0.1, null, null),
        new Emotion("angry", "😡", 0.05, null, null),
        new Emotion("formal", "😎", 0.05, null, null),
        new Emotion("optimistic", "✌", 0.8, null, null)
      }), flag, null)), true);
    }
  }

  public class UrlBuilderMock : IEmotionUrlBuilder
  {
    /// <summary>
    /// The file name is computed exactly as in EmotionUrlBuilder.Generate; only the base address
    /// differs.
    /// </summary>
    public Uri Generate(string emoji)
    {
      string code = Elvera.AddIn.UI.UtilsUI.EmotionUrlBuilder.CalculateCode(emoji);
      return new Uri("https://assets.emoji-cdn.example/emoji/v1/" + code + ".svg");
    }
  }

}
