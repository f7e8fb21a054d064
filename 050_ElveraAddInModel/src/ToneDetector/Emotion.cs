/*
 * Turns one emotion from the tone-detection API into a view model that can't change except for its
 * feedback. The model adds an intensity level and a brand-tone label derived from the raw data.
 * The user's feedback is the only settable part, and it starts empty.
 */
using Elvera.AddIn.Interfaces.ToneDetector;
using LanguageExt;

namespace Elvera.AddIn.Model.ToneDetector {
    public class Emotion : IEmotion {
        private Emotion(
            string name,
            string emoji,
            double confidence,
            IntensityValues intensityLevel,
            BrandToneLabel brandToneLabel,
            Option<string> brandToneDescription,
            Option<EmotionFeedback> userFeedback) {
            Name = name;
            Emoji = emoji;
            Confidence = confidence;
            IntensityLevel = intensityLevel;
            BrandToneLabel = brandToneLabel;
            BrandToneDescription = brandToneDescription;
            UserFeedback = userFeedback;
        }

        public string Name { get; }

        public string Emoji { get; }

        public double Confidence { get; }

        public IntensityValues IntensityLevel { get; }

        public BrandToneLabel BrandToneLabel { get; }

        public Option<string> BrandToneDescription { get; }

        public Option<EmotionFeedback> UserFeedback { get; set; } = Option<EmotionFeedback>.None;

        public static IEmotion Create(Api.Data.Emotion emotionData, double totalIntensity) {
            // ?.Value reads the F# option, whose None is null, so a missing label reaches the
            // converter as null.
            var brandToneLabel = ConvertToBrandToneLabel(emotionData.brandToneLabel?.Value);
            var intensityLevel = CalculateIntensity(emotionData.confidence, totalIntensity);

            return new Emotion(
                emotionData.name,
                emotionData.emoji,
                emotionData.confidence,
                intensityLevel,
                brandToneLabel,
                LanguageExt.FSharp.fs(emotionData.brandToneDescription),
                Option<EmotionFeedback>.None);
        }

        /// <summary>
        /// Below 0.5, confidence alone decides: under 0.25 is Subtle and under 0.5 is Low. From 0.5
        /// up, the emotion's share of the summed confidence decides, with Strong above half and
        /// Medium otherwise. With confidences 0.6 and 0.3 the total is 0.9, so 0.6 has a share of
        /// about 0.67 and is Strong. With 0.6 and 0.7 the total is 1.3, so 0.6 is Medium at about
        /// 0.46 and 0.7 is Strong at about 0.54.
        /// </summary>
        private static IntensityValues CalculateIntensity(double emotionIntensity, double totalIntensity) {
            if (emotionIntensity < 0.25) {
                return IntensityValues.Subtle;
            }
            else if (emotionIntensity < 0.5 ) {
                return IntensityValues.Low;
            }
            else if (emotionIntensity / totalIntensity > (1 / 2.0)) {
                return IntensityValues.Strong;
            } else {
                return IntensityValues.Medium;
            }
        }

        /// <summary>
        /// Matching ignores case; null and any other text give NotDetected.
        /// </summary>
        private static BrandToneLabel ConvertToBrandToneLabel(string strBrandToneLabel) {
            switch (strBrandToneLabel?.ToLowerInvariant()) {
                case "on":
                    return BrandToneLabel.BrandTone;
                case "off":
                    return BrandToneLabel.NotBrandTone;
                default:
                    return BrandToneLabel.NotDetected;
            }
        }
    }
}
