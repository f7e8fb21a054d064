/*
 * Per-user rules for outcome-based checking. An alert's outcome key is turned into an
 * OutcomeFilter. Settings are normalized so that freemium users lose the advanced, muted and
 * plagiarism filters, and Outlook or freemium users get the default domain in their goals.
 * Freemium status and the Office application type come from the base class, and the muted filter
 * exists only when muted alerts are enabled.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Checking;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model.UserTypeSpecificComputer
{
    public class UserTypeSpecificOutcomeSettings : UserTypeSpecificSettingsBase, IUserTypeSpecificCheckingSettings
    {
        /// <summary>
        /// Fallback for outcome keys that OutcomeFilter.TryParse does not accept; keys use the
        /// default case-sensitive comparer.
        /// </summary>
        private readonly IDictionary<string, OutcomeFilter> alertGroupToOutcomeFilterMap =
            new Dictionary<string, OutcomeFilter>
            {
                {"Originality", OutcomeFilter.Plagiarism},
                {"Style guide", OutcomeFilter.StyleGuide},
            };

        public UserTypeSpecificOutcomeSettings(
            bool isFreemium,
            OfficeApplicationType officeApplicationType,
            bool enableMutedAlerts)
            : base(isFreemium, officeApplicationType)
        {
            EnableMutedAlerts = enableMutedAlerts;
        }

        public bool EnableMutedAlerts { get; }

        public ICheckingFilter AdvancedFilter => OutcomeFilter.Advanced;

        /// <summary>
        /// Null when muted alerts are disabled, so callers get no muted filter to offer.
        /// </summary>
        public ICheckingFilter MutedFilter => EnableMutedAlerts ? OutcomeFilter.Muted : null;

        public Genre GetGenre(Genre genre)
        {
            return IsFreemium ? Genre.General : genre;
        }

        public Goals GetGoals(Goals goals)
        {
            var isOutlook = OfficeApplicationType == OfficeApplicationType.Outlook;
            // Outlook or freemium keeps audience and formality but replaces the domain with
            // DefaultDomain; any other case returns the given goals unchanged.
            return isOutlook || IsFreemium ? new Goals(goals.Audience, goals.Formality, DefaultDomain) : goals;
        }

        public ICheckingFilter GetCheckingFilterForAlert(Alert alert)
        {
            // A null alert, card layout or outcome yields no filter.
            var outcomeKey = alert?.cardLayout?.outcome;
            if (outcomeKey == null) return null;

            // TryParse is tried first; the map is consulted only when it fails, and an unknown key
            // returns null.
            if (OutcomeFilter.TryParse(outcomeKey, out var checkingFilter)
                || alertGroupToOutcomeFilterMap.TryGetValue(outcomeKey, out checkingFilter))
            {
                // For freemium users an alert not marked free is reported under Advanced instead
                // of its own filter.
                return (IsFreemium && !alert.free) ? OutcomeFilter.Advanced : checkingFilter;
            }

            return null;
        }

        public ICheckingSettings PersonalizeSettings(ICheckingSettings checkingSettings)
        {
            ICheckingSettings result = checkingSettings;
            // Settings of any other type are discarded and replaced by defaults with Advanced and
            // Muted switched off.
            if (!(result is OutcomeSettings))
            {
                result = new OutcomeSettings()
                    .ToggleApp(OutcomeFilter.Advanced, false)
                    .ToggleApp(OutcomeFilter.Muted as ICheckingFilter, false);
            }

            // Freemium users lose Advanced, Muted and Plagiarism even if the incoming settings
            // enabled them.
            if (IsFreemium)
            {
                result = result
                    .ToggleApp(OutcomeFilter.Advanced as ICheckingFilter, false)
                    .ToggleApp(OutcomeFilter.Muted as ICheckingFilter, false)
                    .ToggleApp(OutcomeFilter.Plagiarism as ICheckingFilter, false);
            }

            // Goals are adjusted last, so the same rule covers both kept and replaced settings.
            result = result.SetGoals(GetGoals(result.Goals));

            return result;
        }

        public IEnumerable<ICheckingFilter> GetFilters()
        {
            return OutcomeFilter.Values;
        }
    }
}
