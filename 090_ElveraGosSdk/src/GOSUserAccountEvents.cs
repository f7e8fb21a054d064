/*
 * Declares the UserInfoChanged event call, which takes a UserInfoUpdate, plus enums for
 * institution type and user kind.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSUserAccountEventsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSUserAccountEvents
    {
        Task<GOSNothing> UserInfoChanged(UserInfoUpdate request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSUserAccountEventsTypes
{
    /// <summary>
    /// Has five institution types, numbered from Business as 0 to Ngo as 4.
    /// </summary>
    public enum InstitutionType
    {
        [EnumMember(Value = "business")]
        Business,
        [EnumMember(Value = "edu")]
        Edu,
        [EnumMember(Value = "gov")]
        Gov,
        [EnumMember(Value = "k12")]
        K12,
        [EnumMember(Value = "ngo")]
        Ngo
    }
    /// <summary>
    /// Institution is a user kind of its own here. InstitutionType is a separate enum, and nothing
    /// in this file links the two.
    /// </summary>
    public enum UserKind
    {
        [EnumMember(Value = "free")]
        Free,
        [EnumMember(Value = "premium")]
        Premium,
        [EnumMember(Value = "institution")]
        Institution
    }
} }
