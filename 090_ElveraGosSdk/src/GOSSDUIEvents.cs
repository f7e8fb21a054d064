/*
 * Declares the ItemCollectionChanged event call and two enums for operations on an item
 * collection.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSSDUIEventsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSSDUIEvents
    {
        Task<GOSNothing> ItemCollectionChanged(ItemCollectionChangedRequest request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSSDUIEventsTypes
{
    /// <summary>
    /// This is a separate type from the alert events' Operation, which has no Update member. The
    /// using static in each file decides which one the bare name means.
    /// </summary>
    public enum Operation
    {
        [EnumMember(Value = "add")]
        Add,
        [EnumMember(Value = "update")]
        Update,
        [EnumMember(Value = "remove")]
        Remove
    }
    /// <summary>
    /// Adds InvalidateCollection after the shared three, so Add, Update and Remove keep the same
    /// numbers as in Operation.
    /// </summary>
    public enum OperationV2
    {
        [EnumMember(Value = "add")]
        Add,
        [EnumMember(Value = "update")]
        Update,
        [EnumMember(Value = "remove")]
        Remove,
        [EnumMember(Value = "invalidateCollection")]
        InvalidateCollection
    }
} }
