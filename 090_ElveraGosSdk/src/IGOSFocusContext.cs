/*
 * Declares one call that takes GOSNothing and returns a focus Context.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSFocusContextTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSFocusContext
    {
        Task<Context> GetFocusContext(GOSNothing request);
    }
}
