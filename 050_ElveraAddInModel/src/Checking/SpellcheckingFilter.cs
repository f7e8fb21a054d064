/*
 * Defines eight flat spellchecking filters, each wrapping one SpellcheckingApp value and created
 * only during static initialization. None is built with sub-filters or a friendly name. So every
 * SubFilters list is empty, every FriendlyName is the enum member's name, and the parent is always
 * null. Equality, hashing, ordering and the TrackingNames lookup depend on Value alone. Parse and
 * TryParse map enum names back to these static instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Newtonsoft.Json;

namespace Elvera.AddIn.Model.Checking
{
    public class SpellcheckingFilter : ICheckingFilter, IComparable, ITrackingSerializable
    {
        private SpellcheckingFilter(SpellcheckingApp value, IEnumerable<ICheckingFilter> subFilters = null, string friendlyName = null)
        {
            Value = value;
            FriendlyName = friendlyName ?? value.ToString();
            SubFilters = subFilters ?? new List<ICheckingFilter>();
        }

        private SpellcheckingApp Value { get; }

        public ICheckingFilter GetParentCheckingFilter()
        {
            return null;
        }

        public string FriendlyName { get; }

        public bool IsPlagiarism => Equals(SpellcheckingFilter.Plagiarism);

        public bool IsAdvanced => Equals(SpellcheckingFilter.AdvancedIssues);

        /// <summary>
        /// Spellchecking filters never report as muted.
        /// </summary>
        public bool IsMuted => false;

        public IEnumerable<ICheckingFilter> SubFilters { get; }

        public string TrackingName => TrackingNames[this];

        /// <summary>
        /// A bare SpellcheckingApp never compares equal here, unlike in OutcomeFilter; only a
        /// SpellcheckingFilter with the same Value does.
        /// </summary>
        public override bool Equals(object obj)
        {
            return !(obj is ICheckingFilter filter) ? false : Equals(filter);
        }

        public bool Equals(ICheckingFilter filter)
        {
            if (!(filter is SpellcheckingFilter obj))
                return false;
            return obj.Value == Value;
        }

        /// <summary>
        /// Compares Value only; SubFilters is not consulted, so a filter contains only itself.
        /// </summary>
        public bool Contains(ICheckingFilter filter)
        {
            return !(filter is SpellcheckingFilter obj) ? false : obj.Value == Value;
        }

        /// <summary>
        /// When obj is not a SpellcheckingFilter, including null, this instance compares greater;
        /// otherwise enum order decides.
        /// </summary>
        public int CompareTo(object obj)
        {
            return !(obj is SpellcheckingFilter other) ? 1 : Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// IsMuted is constant and the other two flags follow Value, so equal filters always hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return
                ((((unchecked(-231873106 * -1521134295)) + Value.GetHashCode()) * -1521134295 +
                  IsPlagiarism.GetHashCode()) * -1521134295 + IsAdvanced.GetHashCode()) *
                -1521134295 +
                IsMuted.GetHashCode();
        }

        public static SpellcheckingFilter ContextualSpelling { get; } =
            new SpellcheckingFilter(SpellcheckingApp.ContextualSpelling);

        public static SpellcheckingFilter Grammar { get; } = new SpellcheckingFilter(SpellcheckingApp.Grammar);

        public static SpellcheckingFilter Plagiarism { get; } = new SpellcheckingFilter(SpellcheckingApp.Plagiarism);

        public static SpellcheckingFilter Punctuation { get; } = new SpellcheckingFilter(SpellcheckingApp.Punctuation);

        public static SpellcheckingFilter SentenceStructure { get; } =
            new SpellcheckingFilter(SpellcheckingApp.SentenceStructure);

        public static SpellcheckingFilter Style { get; } = new SpellcheckingFilter(SpellcheckingApp.Style);

        /// <summary>
        /// The property name differs from its enum member, VocabularyEnhancement, which also
        /// supplies its tracking name.
        /// </summary>
        public static SpellcheckingFilter VocabularyUse { get; } =
            new SpellcheckingFilter(SpellcheckingApp.VocabularyEnhancement);

        public static SpellcheckingFilter AdvancedIssues { get; } =
            new SpellcheckingFilter(SpellcheckingApp.AdvancedIssues);

        /// <summary>
        /// Declared after all eight instances, because static initializers run in order and each
        /// key's hash reads IsPlagiarism and IsAdvanced.
        /// </summary>
        private static Dictionary<SpellcheckingFilter, string> TrackingNames { get; } = new Dictionary<SpellcheckingFilter, string>
        {
            { ContextualSpelling, "contextualSpelling" },
            { Grammar, "grammar" },
            { Plagiarism, "plagiarism" },
            { Punctuation, "punctuation" },
            { SentenceStructure, "sentenceStructure" },
            { Style, "style" },
            { VocabularyUse, "vocabularyEnhancement" },
            { AdvancedIssues, "advancedIssues" }
        };

        public static IEnumerable<SpellcheckingFilter> Values { get; } = new List<SpellcheckingFilter>
        {
            SpellcheckingFilter.ContextualSpelling,
            SpellcheckingFilter.Grammar,
            SpellcheckingFilter.Plagiarism,
            SpellcheckingFilter.Punctuation,
            SpellcheckingFilter.SentenceStructure,
            SpellcheckingFilter.Style,
            SpellcheckingFilter.VocabularyUse,
            AdvancedIssues
        };

        /// <summary>
        /// Enum.Parse throws on a name that is not a SpellcheckingApp member; the explicit
        /// exception covers a member with no filter in Values.
        /// </summary>
        public static SpellcheckingFilter Parse(string tag)
        {
            var enumValue = (SpellcheckingApp) Enum.Parse(typeof(SpellcheckingApp), tag);
            var filter = Values.FirstOrDefault(sf => sf.Value == enumValue);

            if (filter == null)
                throw new Exception("Failed to parse SpellcheckingFilter '" + tag + "'");

            return filter;
        }

        /// <summary>
        /// Returns true whenever the enum parse works, even if no filter matches and checkingFilter
        /// stays null.
        /// </summary>
        public static bool TryParse(string tag, out SpellcheckingFilter checkingFilter)
        {
            checkingFilter = null;
            bool success = Enum.TryParse(tag, out SpellcheckingApp enumValue);
            if (success)
            {
                checkingFilter = Values.FirstOrDefault(of => of.Value == enumValue);
            }

            return success;
        }
    }
}
