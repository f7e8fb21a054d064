/*
 * Maps alert groups to spellchecking apps and narrows settings for freemium users. One of two
 * factory methods fixes the tier at construction. Each query method then returns its input
 * unchanged for premium users. For freemium users it instead forces the general genre, diverts
 * non-free alerts to Sso, and switches off the Enhancement, Sso and Plagiarism apps.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model
{
    public class UserTypeSpecificSpellcheckingSettings : IUserTypeSpecificSpellcheckingSettings
    {
        /// <summary>
        /// Keys use the dictionary's default case-sensitive comparer, so a group string must match
        /// exactly. Both spelling groups map to Correctness, and both vocabulary-related groups map
        /// to Enhancement.
        /// </summary>
        private readonly IDictionary<string, SpellcheckingApp> AlertGroupToSpellcheckingAppMap = new Dictionary<string, SpellcheckingApp>
        {
            { "Spelling", SpellcheckingApp.Correctness },
            { "ContextualSpelling", SpellcheckingApp.Correctness },
            { "Grammar", SpellcheckingApp.Grammar },
            { "Plagiarism", SpellcheckingApp.Plagiarism },
            { "Punctuation", SpellcheckingApp.Punctuation },
            { "SentenceStructure", SpellcheckingApp.SentenceStructure },
            { "Style", SpellcheckingApp.Style },
            { "VocabularyUse", SpellcheckingApp.Enhancement },
            { "Enhancement", SpellcheckingApp.Enhancement },
        };    

        /// <summary>
        /// Private so that instances come only from the two factory methods, each of which fixes
        /// the tier.
        /// </summary>
        private UserTypeSpecificSpellcheckingSettings(bool isFreemium, bool enableReadability)
        {
            this.IsFreemium = isFreemium;
            this.EnableReadability = enableReadability;
        }

        public static IUserTypeSpecificSpellcheckingSettings CreatePremium(bool enableReadability)
        {
            return new UserTypeSpecificSpellcheckingSettings(false, enableReadability);
        }

        public static IUserTypeSpecificSpellcheckingSettings CreateFreemium(bool enableReadability)
        {
            return new UserTypeSpecificSpellcheckingSettings(true, enableReadability);
        }

        public bool IsFreemium { get; private set; }

        public bool EnableReadability { get; private set; }

        public Genre GetGenre(Genre genre)
        {
            // Freemium users always get the general genre whatever is requested; premium users get
            // the requested genre back.
            return this.IsFreemium ? Genre.General : genre;
        }

        /// <summary>
        /// Returns null for an alert with no group, or with a group missing from the map, even for
        /// freemium users. The Sso diversion applies only once the group is known. For example, a
        /// non-free Grammar alert yields Sso for a freemium user and Grammar for a premium user.
        /// </summary>
        public SpellcheckingApp? GetSpellcheckingAppForAlert(Alert alert)
        {
            if (alert.group == null) { return null; }

            SpellcheckingApp spellcheckingApp;
            if (!this.AlertGroupToSpellcheckingAppMap.TryGetValue(alert.group, out spellcheckingApp)) { return null; }

            if (this.IsFreemium && !alert.free) { return SpellcheckingApp.Sso; }

            return spellcheckingApp;
        }

        /// <summary>
        /// Premium settings pass through untouched. For freemium, the chain sets the genre and then
        /// disables three apps, each call returning the settings value used by the next.
        /// </summary>
        public SpellcheckingSettings DisableSpellcheckingAppsIfFreemium(SpellcheckingSettings spellcheckingSettings)
        {
            return !this.IsFreemium
                ? spellcheckingSettings
                : spellcheckingSettings
                    .SetGenre(Genre.General)
                    .ToggleApp(SpellcheckingApp.Enhancement, false)
                    .ToggleApp(SpellcheckingApp.Sso, false)
                    .ToggleApp(SpellcheckingApp.Plagiarism, false);
        }
    }
}
