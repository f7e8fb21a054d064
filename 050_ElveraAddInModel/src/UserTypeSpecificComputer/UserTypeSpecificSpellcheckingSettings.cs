/*
 * Spell-checking variant of the per-user checking rules. It maps an alert's group name to a
 * spell-checking filter. For freemium users it forces the General genre, relabels non-free alerts
 * as advanced issues and switches off the premium filters. Instances come only from CreatePremium
 * and CreateFreemium, and the goals adjustment for Outlook and freemium users works as in the
 * outcome variant.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Checking;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model.UserTypeSpecificComputer
{
    public class UserTypeSpecificSpellcheckingSettings : UserTypeSpecificSettingsBase,
        IUserTypeSpecificCheckingSettings
    {
        /// <summary>
        /// Several group names share one filter: Spelling and ContextualSpelling both map to
        /// ContextualSpelling, and VocabularyUse and Enhancement both map to VocabularyUse.
        /// </summary>
        private readonly IDictionary<string, ICheckingFilter> alertGroupToCheckingFilterMap =
            new Dictionary<string, ICheckingFilter>
            {
                {"Spelling", SpellcheckingFilter.ContextualSpelling},
                {"ContextualSpelling", SpellcheckingFilter.ContextualSpelling},
                {"Grammar", SpellcheckingFilter.Grammar},
                {"Plagiarism", SpellcheckingFilter.Plagiarism},
                {"Punctuation", SpellcheckingFilter.Punctuation},
                {"SentenceStructure", SpellcheckingFilter.SentenceStructure},
                {"Style", SpellcheckingFilter.Style},
                {"VocabularyUse", SpellcheckingFilter.VocabularyUse},
                {"Enhancement", SpellcheckingFilter.VocabularyUse},
            };

        /// <summary>
        /// Private, so the freemium flag is fixed by choosing CreatePremium or CreateFreemium.
        /// </summary>
        private UserTypeSpecificSpellcheckingSettings(bool isFreemium, OfficeApplicationType officeApplicationType)
            : base(isFreemium, officeApplicationType)
        {
        }

        public ICheckingFilter AdvancedFilter => SpellcheckingFilter.AdvancedIssues;
        /// <summary>
        /// Spell checking has no muted filter for any user.
        /// </summary>
        public ICheckingFilter MutedFilter => null;

        public static IUserTypeSpecificCheckingSettings CreatePremium(OfficeApplicationType applicationType)
        {
            return new UserTypeSpecificSpellcheckingSettings(false, applicationType);
        }

        public static IUserTypeSpecificCheckingSettings CreateFreemium(OfficeApplicationType applicationType)
        {
            return new UserTypeSpecificSpellcheckingSettings(true, applicationType);
        }

        public Genre GetGenre(Genre genre)
        {
            return IsFreemium ? Genre.General : genre;
        }

        public Goals GetGoals(Goals goals)
        {
            var isOutlook = OfficeApplicationType == OfficeApplicationType.Outlook;
            // Outlook or freemium keeps audience and formality but replaces the domain with
            // DefaultDomain.
            return isOutlook || IsFreemium ? new Goals(goals.Audience, goals.Formality, DefaultDomain) : goals;
        }

        public ICheckingFilter GetCheckingFilterForAlert(Alert alert)
        {
            // The alert itself must be non-null; only a missing group yields null.
            if (alert.group == null)
            {
                return null;
            }

            // Example: a freemium user with group "Grammar" and free false gets AdvancedIssues,
            // with free true gets Grammar; an unmapped group such as "Foo" gets null for any user.
            return alertGroupToCheckingFilterMap.TryGetValue(alert.group, out var checkingFilter)
                ? (IsFreemium && !alert.free) ? SpellcheckingFilter.AdvancedIssues : checkingFilter : null;
        }

        public ICheckingSettings PersonalizeSettings(ICheckingSettings checkingSettings)
        {
            ICheckingSettings result = checkingSettings;
            // Settings of any other type are replaced by default spell-checking settings.
            if (!(result is SpellcheckingSettings))
            {
                result = new SpellcheckingSettings();
            }

            // Freemium users are forced to the General genre and lose VocabularyUse,
            // AdvancedIssues and Plagiarism whatever the incoming settings held.
            if (IsFreemium)
            {
                result = result
                    .SetGenre(Genre.General)
                    .ToggleApp(SpellcheckingFilter.VocabularyUse as ICheckingFilter, false)
                    .ToggleApp(SpellcheckingFilter.AdvancedIssues as ICheckingFilter, false)
                    .ToggleApp(SpellcheckingFilter.Plagiarism as ICheckingFilter, false);
            }

            // Goals are adjusted last so the rule applies to kept and replaced settings alike.
            result = result.SetGoals(GetGoals(result.Goals));

            return result;
        }

        public IEnumerable<ICheckingFilter> GetFilters()
        {
            // Every spell-checking filter is listed regardless of freemium status.
            return SpellcheckingFilter.Values;
        }
    }
}
