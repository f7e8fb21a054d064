/*
 * Defines a fixed set of outcome filters, each wrapping one OutcomeApp value. They form five group
 * filters, each holding one leaf, plus three stand-alone filters: Plagiarism, Advanced and Muted.
 * The private constructor creates them all during static initialization, and callers reach them
 * through the static properties, Values, Groups, Parse or TryParse. Equals, GetHashCode, CompareTo
 * and the TrackingNames lookup all key off Value, so the static instances work as dictionary keys.
 * Contains walks the group-to-leaf tree that the constructor links through Parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Elvera.AddIn.Interfaces;

using Newtonsoft.Json;

namespace Elvera.AddIn.Model.Checking
{
    public class OutcomeFilter : ICheckingFilter, IComparable, ITrackingSerializable
    {
        /// <summary>
        /// Each sub-filter gets this instance as its Parent, so a leaf points back to its group; a
        /// filter built without sub-filters gets an empty list, never null.
        /// </summary>
        private OutcomeFilter(OutcomeApp outcomeApp, IEnumerable<OutcomeFilter> subFilters = null)
        {
            this.Value = outcomeApp;
            this.SubFilters = subFilters ?? new List<OutcomeFilter>();
            foreach (var filter in this.SubFilters)
            {
                ((OutcomeFilter) filter).Parent = this;
            }
        }

        /// <summary>
        /// Stays null for the five groups and for Plagiarism, Advanced and Muted, since no filter
        /// lists them as sub-filters.
        /// </summary>
        private OutcomeFilter Parent { get; set; }

        private OutcomeApp Value { get; }

        #region ICheckingFilter

        public ICheckingFilter GetParentCheckingFilter()
        {
            return this.Parent;
        }

        public bool IsPlagiarism => this.Equals(Plagiarism);

        public bool IsAdvanced => this.Equals(Advanced);

        public bool IsMuted => this.Equals(Muted);

        public IEnumerable<ICheckingFilter> SubFilters { get; }

        /// <summary>
        /// Throws KeyNotFoundException for a filter missing from TrackingNames; every member of
        /// Values has an entry, and a group shares its name with its leaf.
        /// </summary>
        public string TrackingName => TrackingNames[this];

        #endregion

        /// <summary>
        /// Matches another filter with the same Value, and also a bare OutcomeApp equal to Value;
        /// anything else, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            switch (obj)
            {
                case ICheckingFilter filter:
                    return this.Equals(filter);

                case OutcomeApp value:
                    return this.Value == value;

                default:
                    return false;
            }
        }

        public bool Equals(ICheckingFilter filter)
        {
            if (!(filter is OutcomeFilter obj))
                return false;
            return obj.Value == this.Value;
        }

        /// <summary>
        /// Matches the same value or, recursively, any filter below this one.
        /// CorrectnessGroup.Contains(Correctness) fails the value test, then finds Correctness
        /// among its sub-filters. Correctness.Contains(CorrectnessGroup) is false because a leaf
        /// has no sub-filters.
        /// </summary>
        public bool Contains(ICheckingFilter filter)
        {
            if (!(filter is OutcomeFilter outcomeFilter))
                return false;

            return outcomeFilter.Value == this.Value ||
                   this.SubFilters.Any(f => f.Contains(outcomeFilter));
        }

        /// <summary>
        /// Orders by the underlying OutcomeApp value; when obj is not an OutcomeFilter, including
        /// null, this instance compares greater.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is OutcomeFilter other))
                return 1;
            return this.Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return this.Value.ToString();
        }

        /// <summary>
        /// The three flags depend only on Value, so filters with equal Value always hash alike, as
        /// the dictionaries keyed by filter require.
        /// </summary>
        public override int GetHashCode()
        {
            return
                ((((unchecked(-231873106 * -1521134295)) + this.Value.GetHashCode()) * -1521134295 +
                  this.IsPlagiarism.GetHashCode()) * -1521134295 + this.IsAdvanced.GetHashCode()) *
                -1521134295 +
                this.IsMuted.GetHashCode();
        }

        #region Groups

        /// <summary>
        /// Each leaf is declared before its group because static initializers run in textual order;
        /// a group declared first would capture a null sub-filter.
        /// </summary>
        public static OutcomeFilter Correctness { get; } = new OutcomeFilter(OutcomeApp.Correctness);

        public static OutcomeFilter CorrectnessGroup { get; } =
            new OutcomeFilter(OutcomeApp.CorrectnessGroup, new List<OutcomeFilter> {Correctness});

        public static OutcomeFilter Clarity { get; } = new OutcomeFilter(OutcomeApp.Clarity);

        public static OutcomeFilter ClarityGroup { get; } =
            new OutcomeFilter(OutcomeApp.ClarityGroup, new List<OutcomeFilter> {Clarity});

        public static OutcomeFilter Engagement { get; } = new OutcomeFilter(OutcomeApp.Engagement);

        public static OutcomeFilter EngagementGroup { get; } =
            new OutcomeFilter(OutcomeApp.EngagementGroup, new List<OutcomeFilter> {Engagement});

        public static OutcomeFilter Delivery { get; } = new OutcomeFilter(OutcomeApp.Delivery);

        public static OutcomeFilter DeliveryGroup { get; } =
            new OutcomeFilter(OutcomeApp.DeliveryGroup, new List<OutcomeFilter> {Delivery});

        public static OutcomeFilter StyleGuide { get; } = new OutcomeFilter(OutcomeApp.StyleGuide);

        public static OutcomeFilter StyleGuideGroup { get; } =
            new OutcomeFilter(OutcomeApp.StyleGuideGroup, new List<OutcomeFilter> {StyleGuide});

        /// <summary>
        /// Holds only the five group filters; OutcomeSettings iterates this list to switch groups
        /// on or off together with their leaves.
        /// </summary>
        public static List<OutcomeFilter> Groups { get; } = new List<OutcomeFilter>
        {
            CorrectnessGroup,
            ClarityGroup,
            EngagementGroup,
            DeliveryGroup,
            StyleGuideGroup
        };

        #endregion

        public static OutcomeFilter Plagiarism { get; } = new OutcomeFilter(OutcomeApp.Plagiarism);

        public static OutcomeFilter Advanced { get; } = new OutcomeFilter(OutcomeApp.AdvancedIssues);

        public static OutcomeFilter Muted { get; } = new OutcomeFilter(OutcomeApp.Muted);

        /// <summary>
        /// Declared after Plagiarism, Advanced and Muted exist, because each key's hash reads
        /// IsPlagiarism, IsAdvanced and IsMuted, which compare against those instances.
        /// </summary>
        private static Dictionary<OutcomeFilter, string> TrackingNames { get; } =
            new Dictionary<OutcomeFilter, string>
            {
                {CorrectnessGroup, "correctness"}, {Correctness, "correctness"},
                {ClarityGroup, "clarity"}, {Clarity, "clarity"},
                {EngagementGroup, "engagement"}, {Engagement, "engagement"},
                {DeliveryGroup, "delivery"}, {Delivery, "delivery"},
                {Plagiarism, "plagiarism"},
                {Advanced, "advanced"},
                {Muted, "muted"},
                {StyleGuideGroup, "styleGuide"}, {StyleGuide, "styleGuide"}
            };

        /// <summary>
        /// Lists all thirteen filters, each group followed by its leaf; Parse, TryParse and
        /// OutcomeSettings.Default draw on this list.
        /// </summary>
        public static IEnumerable<OutcomeFilter> Values { get; } = new List<OutcomeFilter>
        {
            CorrectnessGroup, Correctness,
            ClarityGroup, Clarity,
            EngagementGroup, Engagement,
            DeliveryGroup, Delivery,
            Plagiarism,
            Advanced,
            Muted,
            StyleGuideGroup, StyleGuide,
        };

        /// <summary>
        /// Enum.Parse throws for a name that is not an OutcomeApp member; the explicit exception
        /// covers a member that has no filter in Values.
        /// </summary>
        public static OutcomeFilter Parse(string tag)
        {
            var enumValue = (OutcomeApp) Enum.Parse(typeof(OutcomeApp), tag);

            var filter = Values.FirstOrDefault(of => of.Value == enumValue);
            if (filter == null)
                throw new Exception("Failed to parse OutcomeFilter '" + tag + "'");

            return filter;
        }

        /// <summary>
        /// The return value reports only whether the enum parse worked. A defined OutcomeApp with
        /// no matching filter returns true with checkingFilter null, so callers must check both.
        /// </summary>
        public static bool TryParse(string tag, out OutcomeFilter checkingFilter)
        {
            checkingFilter = null;
            bool success = Enum.TryParse(tag, out OutcomeApp enumValue);
            if (success)
            {
                checkingFilter = Values.FirstOrDefault(of => of.Value == enumValue);
            }

            return success;
        }
    }
}
