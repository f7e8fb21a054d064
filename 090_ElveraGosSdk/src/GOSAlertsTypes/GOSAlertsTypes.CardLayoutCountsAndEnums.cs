using System;
using System.Runtime.Serialization;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSAlertsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk { public static partial class GOSAlertsTypes
{
    /// <summary>
    /// Wraps the array from the constructor without copying or checking it, so it may be null or
    /// empty.
    /// </summary>
    public partial class CardLayoutGroupCounts
    {
        public CardLayoutGroupCounts(CardLayoutGroupCount[] groupCounts)
        {
            GroupCounts = groupCounts;
        }

        /// <summary>
        /// Card layout counts by card layout groups
        /// </summary>
        public CardLayoutGroupCount[] GroupCounts { get; private set; }
    }

    /// <summary>
    /// Members are exchanged through their EnumMember text, not their numeric value.
    /// </summary>
    public enum AlertVisibility
    {
        [EnumMember(Value = "hidden")]
        Hidden,
        [EnumMember(Value = "visible")]
        Visible,
        [EnumMember(Value = "emphasized")]
        Emphasized,
        /// <summary>
        /// The page shows the alert without committing it visually; the selection it causes is not
        /// echoed back to the page.
        /// </summary>
        [EnumMember(Value = "noVisualCommit")]
        NoVisualCommit
    }
    /// <summary>
    /// Uses the same "shortForm"/"longForm" text as RevisionModeView.
    /// </summary>
    public enum FeedForm
    {
        [EnumMember(Value = "shortForm")]
        ShortForm,
        [EnumMember(Value = "longForm")]
        LongForm
    }
    /// <summary>
    /// Only "alertApplied" is distinguished; every other reason is sent as "other".
    /// </summary>
    public enum RemovalReason
    {
        [EnumMember(Value = "alertApplied")]
        AlertApplied,
        [EnumMember(Value = "other")]
        Other
    }
} }
