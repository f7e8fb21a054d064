/*
 * Builds the emotions for one tone-detection result and rolls their brand-tone labels into one
 * overall level. The level is computed once at construction, and only when the result says brand
 * tones are enabled.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces.ToneDetector;
using LanguageExt;

namespace Elvera.AddIn.Model.ToneDetector {
    public class ToneEmotions : IToneEmotions {
        private ToneEmotions(IEnumerable<IEmotion> emotions, bool brandTonesEnabled, Option<string> institutionLogo) {
            Emotions = emotions;
            BrandTonesEnabled = brandTonesEnabled;
            InstitutionLogo = institutionLogo;
            // Emotions must be assigned before this line, because the level is folded over them.
            BrandToneLevel = brandTonesEnabled ? CalculateBrandToneLevel() : BrandToneLevel.Undefined;
        }

        public IEnumerable<IEmotion> Emotions { get; }

        public bool BrandTonesEnabled { get; }

        public Option<string> InstitutionLogo { get; }

        public BrandToneLevel BrandToneLevel { get; }

        public static ToneEmotions Create(Api.Data.Emotions emotions) {
            // The confidences are summed first so that each emotion can compare its own share
            // against the total.
            var totalIntensity = emotions.emotions.Sum(dataEmotion => dataEmotion.confidence);
            var listEmotions = emotions.emotions.Select(emotionData => Emotion.Create(emotionData, totalIntensity)).ToList();

            return new ToneEmotions(
                listEmotions,
                emotions.brandTonesEnabled?.Value ?? false,
                LanguageExt.FSharp.fs(emotions.institutionLogo));
        }

        /// <summary>
        /// Folds from Undefined. The first brand-tone match turns Undefined into Good. An off-brand
        /// emotion turns any level except Bad into Bad when its confidence is above 0.75, or into
        /// Risky otherwise, and Bad never changes. For example, labels on, off 0.6 and off 0.8 give
        /// Good, then Risky, then Bad.
        /// </summary>
        private BrandToneLevel CalculateBrandToneLevel() {
            return this.Emotions.Aggregate(BrandToneLevel.Undefined, (result, emotion) => {
                switch (emotion.BrandToneLabel) {
                    case BrandToneLabel.BrandTone when result == BrandToneLevel.Undefined:
                        return BrandToneLevel.Good;
                    case BrandToneLabel.NotBrandTone when result != BrandToneLevel.Bad:
                        return emotion.Confidence > 0.75 ? BrandToneLevel.Bad : BrandToneLevel.Risky;
                    default:
                        return result;
                }
            });
        }
    }
}
