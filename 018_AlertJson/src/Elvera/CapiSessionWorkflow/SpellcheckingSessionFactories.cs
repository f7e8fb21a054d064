/*
 * Deferred factories, each an F# function from unit, that build a Capi session or client only when
 * invoked. The two session factories differ in the client name and the boolean they pass to the
 * owning SpellcheckingApi's capiSessionFactory. The primary one forwards its stored ClientName
 * with true, while the background one uses a fixed name with false. The client factory opens a
 * fresh WebSocketWrapper from the owner's configuration on each call.
 */
using Elvera.Api.CommonApi;
using Elvera.Api.Data;
using Elvera.Api.SpellcheckingApi;
using Elvera.Api.WebSocket;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace Elvera.CapiSessionWorkflow
{
    internal static class SpellcheckingSessionFactories
    {
        [Serializable]
        internal class PrimarySessionFactory : FSharpFunc<Unit, Elvera.Api.Interfaces.ICapiSession>
        {
            public SpellcheckingApi @this;

            public DocumentId documentId;

            public override Elvera.Api.Interfaces.ICapiSession Invoke(Unit unitVar5)
            {
                return this.@this.capiSessionFactory(documentId, this.AuthSession, this.ClientName, this.Platform, true, unitVar5);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.Interfaces.IAuthSession AuthSession;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string ClientName;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string Platform;
        }

        [Serializable]
        internal class BackgroundSessionFactory : FSharpFunc<Unit, Elvera.Api.Interfaces.ICapiSession>
        {
            public SpellcheckingApi @this;

            public DocumentId documentId;

            public override Elvera.Api.Interfaces.ICapiSession Invoke(Unit unitVar5)
            {
                // Every background session is reported under the same fixed client name and passes
                // false where the primary factory passes true.
                return this.@this.capiSessionFactory(documentId, this.AuthSession, "office_background", this.Platform, false, unitVar5);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.Interfaces.IAuthSession AuthSession;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string Platform;
        }

        [Serializable]
        internal class CapiClientFactory : FSharpFunc<Unit, Elvera.Api.Interfaces.ICapiClient>
        {
            /// <summary>
            /// Each invocation builds a new WebSocketWrapper and CapiClient, so callers that need
            /// one shared connection must keep the result.
            /// </summary>
            public override Elvera.Api.Interfaces.ICapiClient Invoke(Unit unitVar0)
            {
                WebSocketWrapper a = new WebSocketWrapper(this.@this.capiConfig.rq);

                return (Elvera.Api.Interfaces.ICapiClient)new CapiClient((Elvera.Api.Interfaces.IWebSocketClient)a, this.autoSendPing);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SpellcheckingApi @this;

            /// <summary>
            /// Passed unchanged to the CapiClient constructor for every client this factory
            /// creates.
            /// </summary>
            public bool autoSendPing;
        }
    }
}
