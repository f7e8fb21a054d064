/*
 * Holds which outcome filters are on, plus a genre and writing goals. Each Toggle and Set method
 * copies the filter dictionary, edits the copy and returns a new OutcomeSettings, leaving the
 * current one untouched. The key set comes from Default, which lists every OutcomeFilter in
 * Values. No method here adds a key, so toggling an unknown filter does nothing. Group toggles
 * carry their leaves along through ToggleGroupAndSubfilters, and turning outcome groups on and
 * turning Plagiarism on switch each other off.
 */
using System.Collections.Generic;
using System.Linq;

using Elvera.AddIn.Interfaces;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model.Checking
{
    using Domain = Elvera.Api.Data.Domain;

    public class OutcomeSettings : ICheckingSettings
    {
        #region ICheckingSettings members

        public IDictionary<ICheckingFilter, bool> EnabledFilters { get; set; }

        public Goals Goals { get; set; }

        public Genre Genre { get; set; }

        /// <summary>
        /// A filter with no entry reads as disabled.
        /// </summary>
        public bool IsFilterEnabled(ICheckingFilter checkingFilter)
        {
            return this.EnabledFilters.ContainsKey(checkingFilter) && this.EnabledFilters[checkingFilter];
        }

        /// <summary>
        /// Returns false for any filter that no group contains, such as Plagiarism. Otherwise it
        /// returns true only when this filter is on and every group not equal to it is off. With
        /// ClarityGroup on and the other four groups off, ClarityGroup gives true.
        /// </summary>
        public bool IsOnlyOutcomeGroupFilterEnabled(ICheckingFilter checkingFilter)
        {
            if (!this.EnabledFilters.ContainsKey(checkingFilter) ||
                !OutcomeFilter.Groups.Any(f => f.Contains(checkingFilter)))
                return false;

            var otherGroupIsEnabled = false;
            foreach (var outcomeFilter in OutcomeFilter.Groups)
            {
                if (outcomeFilter.Equals(checkingFilter))
                    continue;

                if (this.EnabledFilters.ContainsKey(outcomeFilter) && this.EnabledFilters[outcomeFilter])
                {
                    otherGroupIsEnabled = true;
                    break;
                }
            }

            return this.EnabledFilters[checkingFilter] && !otherGroupIsEnabled;
        }

        /// <summary>
        /// Groups without an entry are skipped, so an empty dictionary yields true; any present
        /// group set to false yields false.
        /// </summary>
        public bool IsAllOutcomeGroupsFilterEnabled
        {
            get
            {
                var allAreEnabled = true;

                foreach (var outcomeFilter in OutcomeFilter.Groups)
                {
                    if (!this.EnabledFilters.ContainsKey(outcomeFilter) || this.EnabledFilters[outcomeFilter])
                        continue;

                    allAreEnabled = false;
                    break;
                }

                return allAreEnabled;
            }
        }

        public bool IsFilterEnabledByAlert(IAlert alert)
        {
            return this.IsFilterEnabled(alert.CheckingFilter);
        }

        public bool IsPlagiarismEnabled()
        {
            return this.IsFilterEnabled(OutcomeFilter.Plagiarism);
        }

        /// <summary>
        /// Starts from a copy of Default through this(), then switches every group and its leaf on;
        /// Plagiarism keeps its Default value of false. Goals is taken as given here, while the
        /// private constructor rebuilds it.
        /// </summary>
        public OutcomeSettings(RegistryCheckingSettings registryCheckingSettings)
            :this()
        {
            this.Genre = registryCheckingSettings.Genre;
            this.Goals = registryCheckingSettings.Goals;
            OutcomeFilter.Groups.ForEach(fg => this.ToggleGroupAndSubfilters(this.EnabledFilters, fg, true));
        }

        #endregion

        public OutcomeSettings() : this(Default.EnabledFilters, Default.Genre, Default.Goals) {}

        /// <summary>
        /// Keeps only OutcomeFilter keys in a fresh dictionary, so the new settings never share the
        /// caller's dictionary; Goals is likewise rebuilt from its three parts.
        /// </summary>
        private OutcomeSettings(
            IDictionary<ICheckingFilter, bool> enabledFilters, 
            Genre genre, 
            Goals goals)
        {
            this.EnabledFilters = enabledFilters
                .Where(kv => kv.Key is OutcomeFilter)
                .ToDictionary(kv => kv.Key, kv=>kv.Value);
            this.Genre = genre;
            this.Goals = new Goals(goals.Audience, goals.Formality, goals.Domain);
        }

        /// <summary>
        /// Only the given filter changes, not its sub-filters. Turning Plagiarism on also turns all
        /// five groups and their leaves off; from Default that leaves Plagiarism, Advanced and
        /// Muted on and the other ten filters off.
        /// </summary>
        public ICheckingSettings ToggleApp(ICheckingFilter checkingFilter, bool enabled)
        {
            if (!this.EnabledFilters.ContainsKey(checkingFilter))
                return this;

            var newDict = new Dictionary<ICheckingFilter, bool>(this.EnabledFilters)
            {
                [checkingFilter] = enabled
            };

            if (checkingFilter.Equals(OutcomeFilter.Plagiarism) & enabled)
            {
                OutcomeFilter.Groups.ForEach(fg => this.ToggleGroupAndSubfilters(newDict, fg, false));
            }

            return new OutcomeSettings(newDict, this.Genre, this.Goals);
        }

        /// <summary>
        /// Enabling ClarityGroup turns it and Clarity on, and turns the other four groups, their
        /// leaves and Plagiarism off; Advanced and Muted keep their values. Disabling touches only
        /// the given filter and its sub-filters.
        /// </summary>
        public ICheckingSettings ToggleOnlyGroupApp(ICheckingFilter checkingFilter, bool enabled)
        {
            if (!this.EnabledFilters.ContainsKey(checkingFilter))
                return this;

            var newDict = new Dictionary<ICheckingFilter, bool>(this.EnabledFilters);
            this.ToggleGroupAndSubfilters(newDict, checkingFilter, enabled);

            if (enabled)
            {
                OutcomeFilter.Groups.Where(fg => !fg.Equals(checkingFilter))
                    .ToList().ForEach(fg => this.ToggleGroupAndSubfilters(newDict, fg, false));
                if (!checkingFilter.Equals(OutcomeFilter.Plagiarism))
                    TogglePlagiarism(newDict, false);
            }

            return new OutcomeSettings(newDict, this.Genre, this.Goals);
        }

        /// <summary>
        /// Disabling all groups leaves Plagiarism as it was; enabling all groups forces it off.
        /// </summary>
        public ICheckingSettings ToggleAllApps(bool enabled)
        {
            var newDict = new Dictionary<ICheckingFilter, bool>(this.EnabledFilters);
            OutcomeFilter.Groups.ForEach(fg => this.ToggleGroupAndSubfilters(newDict, fg, enabled));

            if (enabled)
                TogglePlagiarism(newDict, false);

            return new OutcomeSettings(newDict, this.Genre, this.Goals);
        }

        /// <summary>
        /// Edits newDict in place and only overwrites existing keys, so a sub-filter without an
        /// entry stays absent.
        /// </summary>
        private void ToggleGroupAndSubfilters(IDictionary<ICheckingFilter,bool> newDict, ICheckingFilter filterGroup, bool isEnabled)
        {
            if (!newDict.ContainsKey(filterGroup))
                return;

            newDict[filterGroup] = isEnabled;

            filterGroup.SubFilters.Where(newDict.ContainsKey).ToList().ForEach(sf => { newDict[sf] = isEnabled; });
        }

        private void TogglePlagiarism(Dictionary<ICheckingFilter, bool> filters, bool enabled)
        {
            if (filters.ContainsKey(OutcomeFilter.Plagiarism))
                filters[OutcomeFilter.Plagiarism] = enabled;
        }

        public ICheckingSettings SetGenre(Genre newGenre)
        {
            return new OutcomeSettings(this.EnabledFilters, newGenre, this.Goals);
        }

        public ICheckingSettings SetGoals(Goals goals)
        {
            return new OutcomeSettings(this.EnabledFilters, this.Genre, goals);
        }

        /// <summary>
        /// Every filter in Values starts on, then ToggleApp turns Plagiarism off; because that
        /// toggle disables, the groups keep their true values. The public parameterless constructor
        /// copies from this instance.
        /// </summary>
        public static readonly OutcomeSettings Default =
            (OutcomeSettings) new OutcomeSettings(
                    OutcomeFilter.Values.ToDictionary(cf => (ICheckingFilter) cf, cf => true),
                    Genre.General,
                    new Goals(Audience.Knowledgeable, Formality.Neutral, Domain.General))
                .ToggleApp(OutcomeFilter.Plagiarism, false);
    }
}
