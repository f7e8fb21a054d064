/*
 * Declares the alert-event contract, two asynchronous calls that each take a typed request and
 * complete with GOSNothing, plus an Operation enum whose members serialize as "add" and "remove".
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSAlertsEventsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSAlertsEvents
    {
        Task<GOSNothing> AlertCollectionChanged(AlertCollectionChangedRequest request);
        Task<GOSNothing> SelectedAlertChanged(SelectedAlertChangedRequest request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSAlertsEventsTypes
{
    public enum Operation
    {
        [EnumMember(Value = "add")]
        Add,
        [EnumMember(Value = "remove")]
        Remove
    }
} }
