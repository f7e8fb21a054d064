using System;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces.MultiRangeAlerts
{
    /// <summary>
    /// Equatable, so two alternatives can compare equal without being the same instance; Equals and
    /// GetHashCode must agree.
    /// </summary>
    public interface IAlternative: IEquatable<IAlternative>
    {
        /// <summary>
        /// Suggestion label, e.g. "commas -> comas", "[comas] commas" or when original and replacement are too long - "*"
        /// </summary>
        string ReplacementLabel { get; }
        
        /// <summary>
        /// Lazy collection of operations we need to perform to turn original text into replacement.
        /// </summary>
        IReadOnlyList<IAlternativeOp> AlternativeOps { get; }

        // Apply suggestion to original text v1, e.g. "something [something_else]"
        string Apply(string originalText);
    }
}
