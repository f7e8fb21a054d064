/*
 * Holds spellchecking settings: which filters are on, plus the genre and writing goals. Every
 * constructor ends in the private one, which copies the filters and goals into new objects so that
 * instances never share them. The parameterless constructor copies Default. The registry
 * constructor starts from those defaults and then overrides individual filters. ToggleApp,
 * SetGenre and SetGoals return a new instance and leave this one unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model.Checking
{
    using Domain = Elvera.Api.Data.Domain;

    public class SpellcheckingSettings
        : ICheckingSettings
    {
        /// <summary>
        /// Built with the private constructor rather than the parameterless one, because the
        /// parameterless one reads Default, which would still be null at this point. Plagiarism and
        /// VocabularyUse start off; every other filter starts on.
        /// </summary>
        public static readonly SpellcheckingSettings Default =
            new SpellcheckingSettings(new Dictionary<ICheckingFilter, bool>
                {
                    {SpellcheckingFilter.ContextualSpelling, true},
                    {SpellcheckingFilter.Grammar, true},
                    {SpellcheckingFilter.Plagiarism, false},
                    {SpellcheckingFilter.Punctuation, true},
                    {SpellcheckingFilter.SentenceStructure, true},
                    {SpellcheckingFilter.Style, true},
                    {SpellcheckingFilter.VocabularyUse, false}
                },
                Genre.General,
                new Goals(Audience.Knowledgeable,
                    Formality.Neutral,
                    Domain.General));

        public IDictionary<ICheckingFilter, bool> EnabledFilters { get; set; }


        public Goals Goals { get; set; }


        public Genre Genre { get; set; }


        public bool IsFilterEnabled(ICheckingFilter checkingFilter)
        {
            // A filter with no key in the dictionary counts as disabled, so any filter that is not
            // a SpellcheckingFilter always returns false.
            return EnabledFilters.ContainsKey(checkingFilter) && EnabledFilters[checkingFilter];
        }


        public bool IsFilterEnabledByAlert(IAlert alert)
        {
            var checkingFilter = alert.CheckingFilter;
            return IsFilterEnabled(checkingFilter);
        }

        public bool IsPlagiarismEnabled()
        {
            return IsFilterEnabled(SpellcheckingFilter.Plagiarism);
        }


        public SpellcheckingSettings(RegistryCheckingSettings registryCheckingSettings)
            : this()
        {
            Genre = registryCheckingSettings.Genre;
            Goals = registryCheckingSettings.Goals;

            foreach (var kv in registryCheckingSettings.EnabledApps)
            {
                var appName = kv.Key;
                var appState = kv.Value;

                SpellcheckingFilter checkingfilter;
                // Names that fail to parse, or filters with no default entry, are skipped, so the
                // registry can only change existing keys and never add one.
                if (SpellcheckingFilter.TryParse(appName, out checkingfilter)
                    && EnabledFilters.ContainsKey(checkingfilter))
                {
                    EnabledFilters[checkingfilter] = appState;
                }
            }
        }


        public SpellcheckingSettings()
            : this(Default.EnabledFilters, Default.Genre, Default.Goals)
        {
        }

        private SpellcheckingSettings(
            IDictionary<ICheckingFilter, bool> enabledFilters,
            Genre genre,
            Goals goals)
        {
            // Keys of any other filter type are dropped here, and ToDictionary builds a fresh
            // dictionary so later edits do not reach the source.
            EnabledFilters = enabledFilters
                .Where(kv => kv.Key is SpellcheckingFilter)
                .ToDictionary(kv => kv.Key, kv => kv.Value);

            Genre = genre;

            Goals = new Goals(goals.Audience, goals.Formality, goals.Domain);
        }


        public ICheckingSettings ToggleApp(ICheckingFilter checkingFilter, bool enabled)
        {
            // An unknown filter gives back this same instance; a known one gives a copy with only
            // that entry changed.
            return EnabledFilters.ContainsKey(checkingFilter)
                ? new SpellcheckingSettings(
                    new Dictionary<ICheckingFilter, bool>(EnabledFilters) {[checkingFilter] = enabled},
                    Genre,
                    Goals)
                : this;
        }


        public ICheckingSettings SetGenre(Genre newGenre)
        {
            return new SpellcheckingSettings(EnabledFilters, newGenre, Goals);
        }


        public ICheckingSettings SetGoals(Goals goals)
        {
            return new SpellcheckingSettings(EnabledFilters, Genre, goals);
        }
    }
}
