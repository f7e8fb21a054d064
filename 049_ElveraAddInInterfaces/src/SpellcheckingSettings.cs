/*
 * Stores on/off flags for each spellchecking app and a genre; ToggleApp and SetGenre return new
 * instances instead of editing this one, and Default supplies the starting flags.
 */
namespace Elvera.AddIn.Interfaces
{
    using System.Collections.Generic;

    using Elvera.Api.Data;

    using JetBrains.Annotations;

    public class SpellcheckingSettings
    {
        private readonly Dictionary<SpellcheckingApp, bool> enabledApps;

        public IDictionary<SpellcheckingApp, bool> EnabledApps
        {
            get
            {
                return this.enabledApps;
            }
        }

        public bool IsAppEnabled(SpellcheckingApp app)
        {
            // Apps missing from the map count as disabled instead of throwing.
            return this.enabledApps.ContainsKey(app) && this.enabledApps[app];
        }

        public Genre Genre { get; set; }

        /// <summary>
        /// Passes Default's map through the public constructor, which copies it, so edits to this
        /// instance's map never reach Default.
        /// </summary>
        public SpellcheckingSettings()
            : this(Default.EnabledApps, Default.Genre)
        {
        }

        [UsedImplicitly]
        public SpellcheckingSettings(IDictionary<SpellcheckingApp, bool> enabledApps, Genre genre)
            : this(new Dictionary<SpellcheckingApp, bool>(enabledApps), genre)
        {
        }

        /// <summary>
        /// Stores the dictionary as given, without copying it.
        /// </summary>
        private SpellcheckingSettings(Dictionary<SpellcheckingApp, bool> enabledApps, Genre genre)
        {
            this.enabledApps = enabledApps;
            Genre = genre;
        }

        public SpellcheckingSettings ToggleApp(SpellcheckingApp app, bool enabled)
        {
            // Copies the map before setting the entry, so toggling Plagiarism on from Default
            // gives a map with Plagiarism true while Default keeps false.
            return new SpellcheckingSettings(new Dictionary<SpellcheckingApp, bool>(this.enabledApps) { [app] = enabled }, this.Genre);
        }

        public SpellcheckingSettings SetGenre(Genre newGenre)
        {
            // Reuses this dictionary, so both instances share one app map.
            return new SpellcheckingSettings(this.enabledApps, newGenre);
        }

        public static readonly SpellcheckingSettings Default = new SpellcheckingSettings(
            new Dictionary<SpellcheckingApp, bool>
            {
                { SpellcheckingApp.ContextualSpelling, true }, 
                { SpellcheckingApp.Grammar, true }, 
                { SpellcheckingApp.Plagiarism, false }, 
                { SpellcheckingApp.Punctuation, true }, 
                { SpellcheckingApp.SentenceStructure, true }, 
                { SpellcheckingApp.Style, true }, 
                { SpellcheckingApp.VocabularyUse, false },
            },
            Genre.General);
    }
}
