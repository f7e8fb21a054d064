/*
 * Builds an alternative from transform data by turning each JSON operation into an AlternativeOp
 * and keeping only the operations that fall inside a context window. Text rewriting is passed to a
 * transformer that receives this instance. Equality and hashing use the replacement label plus the
 * ordered op list, so the same ops in a different order give a different alternative.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Api.Data;
using Elvera.Batteries;
using Elvera.Batteries.FSharp;
using Microsoft.FSharp.Collections;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public class Alternative : IAlternative
    {
        /// <summary>
        /// Defaults to an AlternativeTextTransformer built around this instance when the caller
        /// passes none; Apply only forwards to it.
        /// </summary>
        private readonly IAlternativeTextTransformer alternativeTextTransformer;

        public Alternative(
            TransformJsonAlternative alternative,
            string replacementLabel,
            int contextLocalStart,
            int contextLocalLength,
            IAlternativeTextTransformer alternativeTextTransformer = null)
        {
            this.alternativeTextTransformer = alternativeTextTransformer ?? new AlternativeTextTransformer(this);
            // Each lambda pair folds op lengths into a running total seeded at 0. SkipWhile tests
            // that total against contextLocalStart and TakeWhile tests it against
            // contextLocalLength. Insert ops carry Length 0, so they never advance the total.
            var alternativeOps = alternative.operations
                .Select(AlternativeOp.CreateFromData) // map data into alt ops
                .SkipWhile(0, (aggr, aop) => aggr + aop.Length, aggr => aggr < contextLocalStart) // skip alternative ops before context
                .TakeWhile(0, (aggr, aop) => aggr + aop.Length, aggr => aggr <= contextLocalLength); // skip alternative ops after context

            AlternativeOps = alternativeOps.ToList();
            ReplacementLabel = replacementLabel;
        }

        /// <summary>
        /// Leaves ReplacementLabel null and turns a null op list into an empty one, so
        /// AlternativeOps is never null here.
        /// </summary>
        internal Alternative(IReadOnlyList<IAlternativeOp> alternativeOps, IAlternativeTextTransformer alternativeTextTransformer = null)
        {
            AlternativeOps = alternativeOps ?? new List<IAlternativeOp>();
            this.alternativeTextTransformer = alternativeTextTransformer ?? new AlternativeTextTransformer(this);
        }

        public string ReplacementLabel { get; }
        public IReadOnlyList<IAlternativeOp> AlternativeOps { get; }

        public string Apply(string originalText)
        {
            return this.alternativeTextTransformer.Apply(originalText);
        }

        public bool Equals(IAlternative other)
        {
            return this.ReplacementLabel == other.ReplacementLabel && this.AlternativeOps.SequenceEqual(other.AlternativeOps);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((Alternative)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null label seeds the hash with 0. Each op is then folded in order with the 397
                // multiplier, wrapping on overflow inside unchecked.
                var hashCode = this.ReplacementLabel != null ? this.ReplacementLabel.GetHashCode() : 0;
                foreach (var alternativeOp in AlternativeOps)
                {
                    hashCode = (hashCode * 397) ^ alternativeOp.GetHashCode();
                }
                return hashCode;
            }
        }

        protected bool Equals(Alternative other)
        {
            return this.Equals((IAlternative) other);
        }
    }
}
