/*
 * Declares a single Start call that takes a CheetahStartInfo and completes with GOSNothing, plus
 * enums for assistant modes, two generations of entry points, logo versions and revision views.
 * Each enum member carries an EnumMember string as its wire form and takes an implicit numeric
 * value from its position, so reordering members changes their numbers but not their strings.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSCheetahTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSCheetah
    {
        Task<GOSNothing> Start(CheetahStartInfo request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSCheetahTypes
{
    public enum AssistantMode
    {
        [EnumMember(Value = "genAIAndRevision")]
        GenAIAndRevision,
        [EnumMember(Value = "genAIOnly")]
        GenAIOnly,
        [EnumMember(Value = "revisionOnly")]
        RevisionOnly
    }
    /// <summary>
    /// The first five members match CheetahEntryPointV2 in name, wire string and position, so their
    /// numeric values agree across the two enums.
    /// </summary>
    public enum CheetahEntryPoint
    {
        [EnumMember(Value = "ideation")]
        Ideation,
        [EnumMember(Value = "quickReply")]
        QuickReply,
        [EnumMember(Value = "quickRewrite")]
        QuickRewrite,
        [EnumMember(Value = "rewrite")]
        Rewrite,
        [EnumMember(Value = "pushRewrite")]
        PushRewrite,
        /// <summary>
        /// Sent where the entry point is one the first version doesn't know.
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown
    }
    /// <summary>
    /// Drops Unknown and adds AppActionDeeplink and Compliance, which have no member in
    /// CheetahEntryPoint.
    /// </summary>
    public enum CheetahEntryPointV2
    {
        [EnumMember(Value = "ideation")]
        Ideation,
        [EnumMember(Value = "quickReply")]
        QuickReply,
        [EnumMember(Value = "quickRewrite")]
        QuickRewrite,
        [EnumMember(Value = "rewrite")]
        Rewrite,
        [EnumMember(Value = "pushRewrite")]
        PushRewrite,
        [EnumMember(Value = "appActionDeeplink")]
        AppActionDeeplink,
        [EnumMember(Value = "compliance")]
        Compliance
    }
    public enum LogoVersion
    {
        [EnumMember(Value = "december2023")]
        December2023,
        [EnumMember(Value = "february2024")]
        February2024
    }
    /// <summary>
    /// Uses the same wire strings as FeedForm, "shortForm" and "longForm", but it is a separate
    /// type.
    /// </summary>
    public enum RevisionModeView
    {
        [EnumMember(Value = "shortForm")]
        ShortForm,
        [EnumMember(Value = "longForm")]
        LongForm
    }
} }
