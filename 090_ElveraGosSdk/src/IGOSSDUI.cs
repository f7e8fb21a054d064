/*
 * Declares calls to subscribe to and unsubscribe from the item collection; unsubscribing takes
 * only GOSNothing.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSSDUITypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSSDUI
    {
        Task<GOSNothing> SubscribeToItemCollection(SubscribeToItemCollectionRequest request);
        Task<GOSNothing> UnsubscribeToItemCollection(GOSNothing request);
    }
}
