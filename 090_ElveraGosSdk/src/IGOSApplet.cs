/*
 * Declares a single Terminate call that takes GOSNothing and completes with GOSNothing.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSApplet
    {
        Task<GOSNothing> Terminate(GOSNothing request);
    }
}
