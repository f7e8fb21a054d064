using System;

namespace Elvera.AddIn.Interfaces.MultiRangeAlerts
{
    
    // in case of complex alerts (made up of multiple ranges), this parameter disambiguates between suggestions that have the same text to insert.
    public enum AlternativeOpType
    {
        /// <summary>
        /// Normal is the first member, so default(AlternativeOpType) is 0 and reads as Normal.
        /// </summary>
        Normal, // corresponds to v1 default
        Main, // main part of the suggestion, e.g. in suggestion "commas -> comas" the "->" operation should be "Main"
        Important, // important part of the suggestion, e.g. in suggestion "something [something_else]" the "[]" characters should be "Important"
                   // in suggestion "the problem" -> "a problem" the space operation should be "Main" and the rest "Important".
        Unknown,
        Retain,
        Replacement,
        StrongEmphasis,
        Non_Equals,
        Equals,
    }

    /// <summary>
    /// IsRetain, IsDelete and IsInsert are separate flags; this contract does not enforce exactly
    /// one, so callers should not assume it.
    /// </summary>
    public interface IAlternativeOp : IEquatable<IAlternativeOp>
    {
        bool IsRetain { get; }
        bool IsDelete { get; }
        bool IsInsert { get; }
        int Length { get; }
        string TextToInsert { get; }
        AlternativeOpType AlternativeOpType { get; }
    }
}
