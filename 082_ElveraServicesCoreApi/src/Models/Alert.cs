/*
 * Holds one alert as read from JSON by Newtonsoft.Json, whose [JsonProperty] attributes let the
 * serializer fill properties with private or internal setters. Code in this assembly can then
 * adjust positions, text, replacements and transforms through the internal setters, and derived
 * types can set the private protected ones. The computed flags classify the alert from PName and
 * ExtraProperties strings, and Clone delegates copying to a helper.
 */
using Elvera.Domain.Models.Transforms;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Utils;
using Newtonsoft.Json;
using System;

namespace Elvera.Services.CoreApi.Models
{
    public class Alert : ICloneable
    {
        /// <summary>
        /// Starts true for every instance and carries no [JsonProperty], so JSON input cannot
        /// change it; only a derived type in this assembly can reset it.
        /// </summary>
        public bool IsCapiAlert { get; private protected set; } = true;

        internal Alert() { }

        [JsonProperty] public string Id { get; internal set; }

        [JsonProperty] public bool? Hidden { get; private set; }

        [JsonProperty] public int Rev { get; private set; }

        [JsonProperty] public int? Begin { get; internal set; }

        [JsonProperty] public int? End { get; internal set; }

        [JsonProperty] public int? HighlightBegin { get; internal set; }

        [JsonProperty] public int? HighlightEnd { get; internal set; }

        [JsonProperty] public string Text { get; internal set; }

        [JsonProperty] public string HighlightText { get; internal set; }


        [JsonProperty] public AlertGroup Group { get; private protected set; }

        [JsonProperty] public string[] Replacements { get; internal set; }

        [JsonProperty] public AlertCardLayout CardLayout { get; private protected set; }


        [JsonProperty] public string PName { get; private protected set; }

        [JsonProperty] public string CategoryHuman { get; private set; }

        /// <summary>
        /// Read from and written to the JSON key "transformJson" rather than the property name; it
        /// stays null when the key is absent.
        /// </summary>
        [JsonProperty("transformJson")] public AlertTransform? Transform { get; internal set; }

        [JsonProperty] public string[] LegacyTransforms { get; internal set; }

        [JsonProperty] public int SentenceNo { get; private set; }

        [JsonProperty] public string[] Labels { get; private set; }

        [JsonProperty] public SubAlert[] SubAlerts { get; internal set; }

        [JsonProperty] public string Todo { get; private protected set; }

        [JsonProperty] public bool Auto { get; private set; }

        /// <summary>
        /// Mapped to the snake_case key "extra_properties"; it may be null, which the free-premium
        /// flags below allow for.
        /// </summary>
        [JsonProperty("extra_properties")]
        public AlertExtraProperties ExtraProperties { get; private set; }

        /// <summary>
        /// Needs a non-null PName, since EndsWith is called on it directly; for example, a PName
        /// ending in "KeyTakeaway/Highlight" yields true.
        /// </summary>
        public bool IsKeyTakeawayAlert => PName.EndsWith("KeyTakeaway/Highlight");

        public bool IsStandWithUkraineAlert => PName.EndsWith("SupportUkraine/WarLanguage");

        [JsonProperty] public string Next { get; private set; }

        [JsonProperty] public bool Free { get; private set; }

        /// <summary>
        /// Null-conditional access makes a missing ExtraProperties compare as null, giving false;
        /// only the exact, case-sensitive value "unlocked" yields true.
        /// </summary>
        public bool IsFreePremium => ExtraProperties?.FreePremium == "unlocked";

        public bool IsInlineFreePremium => ExtraProperties?.OccasionalPromotion == "inline";

        /// <summary>
        /// Virtual, so derived alerts may supply their own copy logic.
        /// </summary>
        public virtual object Clone() => ObjectCloneHelper.CreateClone(this);

        [JsonProperty] public string Impact { get; private set; }

        [JsonProperty] public bool Updatable { get; internal set; }
        
        [JsonProperty] public string Muted { get; private set; }
        
        [JsonProperty] public AlertInline Inline { get; private set; }

        [JsonProperty] public string Explanation { get; private protected set; }

        [JsonProperty] public string Details { get; private set; }

        [JsonProperty] public string Examples { get; private set; }

        [JsonProperty] public string Title { get; private protected set; }

        [JsonProperty] public string MinicardTitle { get; private protected set; }
    }
}
