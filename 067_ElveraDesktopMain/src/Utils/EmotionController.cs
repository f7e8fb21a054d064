using System;
using System.Linq;
using Elvera.Common.Logging;
using Elvera.Desktop.Main.Domain;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Models;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.Main.Utils
{
    /// <summary>
    /// The tones the checking service finds in the attached field's text, with their emoji loaded
    /// from the assets, and the user's feedback on them.
    /// </summary>
    public sealed class EmotionController : IEmotionController, IDisposable
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<EmotionController>();
        private readonly ActiveCheckingContext _checkingContext;
        private readonly IAssetManager _assetManager;
        private readonly IDispatcher _dispatcher;
        private readonly ListenerCollection<IEmotionControllerListener> _listeners = new ListenerCollection<IEmotionControllerListener>();

        public EmotionController(ActiveCheckingContext checkingContext, IAssetManager assetManager, IDispatcher dispatcher)
        {
            _checkingContext = checkingContext;
            _assetManager = assetManager;
            _dispatcher = dispatcher;
            _checkingContext.EmotionsDetected += OnEmotionsDetected;
        }

        public EmotionList EmotionList { get; private set; }

        public IDisposable SubscribeListener(IEmotionControllerListener listener) => _listeners.SubscribeWithToken(listener);

        public bool CanShowEmotionCard() =>
            EmotionList != null && EmotionList.Emotions.Any(emotion => emotion.Feedback == EmotionFeedback.Undefined);

        /// <summary>
        /// Records the user's feedback on the tone and sends it to the checking service.
        /// </summary>
        public void SendFeedback(Emotion emotion, EmotionFeedback feedback)
        {
            emotion.Feedback = feedback;
            _checkingContext.Session.SendEmotionFeedback(emotion.Name,
                feedback == EmotionFeedback.Positive ? EmotionFeedbackOption.Positive : EmotionFeedbackOption.Negative);
        }

        public void Dispose() => _checkingContext.EmotionsDetected -= OnEmotionsDetected;

        private void OnEmotionsDetected(RawEmotions rawEmotions) =>
            _dispatcher.InvokeAsync(() =>
            {
                try
                {
                    Show(rawEmotions);
                }
                catch (Exception e)
                {
                    _logger.Warn(e, "Cannot show the tones found");
                }
            });

        private void Show(RawEmotions rawEmotions)
        {
            if (rawEmotions.Emotions.Count == 0)
            {
                EmotionList = null;
                _listeners.ForEach(listener => listener.OnEmotionLost());
                return;
            }

            var brandTonesEnabled = rawEmotions.Emotions.Any(emotion => emotion.BrandToneLabel != BrandToneLabel.None);
            var first = rawEmotions.Emotions.OrderByDescending(emotion => emotion.Confidence).First();
            // The list is shown once the first tone's emoji is loaded; the others go without theirs.
            _assetManager.AddImageSourceFromUrl(new Uri(_assetManager.AssetsBaseUrl, "emoji/" + first.Emoji + ".png"),
                icon => _dispatcher.InvokeAsync(() =>
                {
                    EmotionList = new EmotionList(
                        rawEmotions.Emotions.OrderByDescending(emotion => emotion.Confidence)
                            .Select(emotion => new Emotion(emotion.Name, emotion.Confidence, emotion.BrandToneLabel == BrandToneLabel.On,
                                emotion == first ? icon : null))
                            .ToList(),
                        brandTonesEnabled);
                    _listeners.ForEach(listener => listener.OnEmotionDetected(EmotionList));
                }),
                error => _logger.Warn(error, "Cannot load the tone's emoji"));
        }
    }
}
