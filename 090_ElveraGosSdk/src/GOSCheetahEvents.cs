/*
 * Declares the SetSelectionContext event call and a SelectionContextVisibility enum with visible,
 * hidden and attention states.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSCheetahEventsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSCheetahEvents
    {
        Task<GOSNothing> SetSelectionContext(SetSelectionContextRequest request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSCheetahEventsTypes
{
    /// <summary>
    /// Visible is 0 and Hidden is 1 here, the reverse of AlertVisibility, so numeric values can't
    /// be cast between the two enums.
    /// </summary>
    public enum SelectionContextVisibility
    {
        [EnumMember(Value = "visible")]
        Visible,
        [EnumMember(Value = "hidden")]
        Hidden,
        [EnumMember(Value = "attention")]
        Attention
    }
} }
