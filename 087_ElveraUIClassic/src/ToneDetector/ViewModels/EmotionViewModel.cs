using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.UI.Common.Utils.Assets;

namespace Elvera.UI.Classic.ToneDetector.ViewModels
{
    /// <summary>
    /// The tone detector card: the tones found in the text and, when there are alerts that would
    /// improve the tone, a button to see them. The tones come with their pictures, so the asset
    /// manager the controller hands in is not needed here.
    /// </summary>
    public class EmotionViewModel : AssistantCardViewModel
    {
        private ICommand _seeSuggestionsCommand;

        public EmotionViewModel(IAssetManager assetManager, EmotionList emotionList, IEnumerable<RenderableAlert> toneImprovementAlerts)
            : base(AcceptButtonStyle.Hidden)
        {
            Emotions = emotionList?.Emotions ?? new List<Emotion>();
            IsBottomButtonRowVisible = toneImprovementAlerts?.Any() == true;
        }

        public event Event SeeSuggestionsButtonClicked;

        public IReadOnlyList<Emotion> Emotions { get; }

        public bool IsBottomButtonRowVisible { get; }

        public ICommand SeeSuggestionsCommand => GetCommand(ref _seeSuggestionsCommand, () => SeeSuggestionsButtonClicked?.Invoke());
    }
}
