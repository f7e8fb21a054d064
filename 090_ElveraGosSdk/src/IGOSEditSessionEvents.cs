/*
 * Declares edit-session events: text and selection updates that take GOSNothing, and a partial
 * page range change that carries a PartialPageModeRequest.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSEditSessionEventsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSEditSessionEvents
    {
        Task<GOSNothing> TextUpdated(GOSNothing request);
        Task<GOSNothing> SelectionUpdated(GOSNothing request);
        Task<GOSNothing> PartialPageRangeChanged(PartialPageModeRequest request);
    }
}
