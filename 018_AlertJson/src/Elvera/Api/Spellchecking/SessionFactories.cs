/*
 * Three F# function objects that take unit, capture their arguments in public fields when
 * constructed and build nothing until Invoke runs. The two session factories forward the captured
 * document, auth session and client version to the owning SpellcheckingApi's capiSessionFactory.
 * They differ only in where the app name comes from and in the boolean they pass. The third
 * factory creates a CapiClient over a new WebSocketWrapper. Each Invoke call produces a new
 * object; nothing is cached between calls.
 */
using System;
using System.Diagnostics;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Api.WebSocket;
using Elvera.Api.CommonApi;
namespace Elvera.Api.Spellchecking {
  using Microsoft.FSharp.Core;

  internal static class SessionFactories {
    [Serializable]
    internal class DefaultSessionFactory : FSharpFunc<Microsoft.FSharp.Core.Unit,Elvera.Api.Interfaces.ICapiSession> {
      public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;
      public DocumentId documentId;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IAuthSession AuthSession;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public string AppName;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public string ClientVersion;

      public DefaultSessionFactory(Elvera.Api.SpellcheckingApi.SpellcheckingApi _arg1,DocumentId _arg50,IAuthSession _arg51,string _arg52,string _arg53) {
        @this = _arg1;
        documentId = _arg50;
        AuthSession = _arg51;
        AppName = _arg52;
        ClientVersion = _arg53;
      }

      /// <summary>
      /// Forwards the app name captured at construction, passes true as the fifth argument, and
      /// hands on the unit value it was given.
      /// </summary>
      public sealed override Elvera.Api.Interfaces.ICapiSession Invoke(Unit unitVar5) {
        return @this.capiSessionFactory(documentId, AuthSession, AppName, ClientVersion, true, unitVar5);
      }
    }

    [Serializable]
    internal class OfficeBackgroundSessionFactory : FSharpFunc<Microsoft.FSharp.Core.Unit,Elvera.Api.Interfaces.ICapiSession> {
      public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;
      public DocumentId documentId;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IAuthSession AuthSession;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public string ClientVersion;

      public OfficeBackgroundSessionFactory(Elvera.Api.SpellcheckingApi.SpellcheckingApi _arg63,DocumentId _arg60,IAuthSession _arg61,string _arg62) {
        @this = _arg63;
        documentId = _arg60;
        AuthSession = _arg61;
        ClientVersion = _arg62;
      }

      public sealed override Elvera.Api.Interfaces.ICapiSession Invoke(Unit unitVar5) {
        // Same call as the default factory, but the app name is always the fixed
        // "office_background" and the flag is false.
        return @this.capiSessionFactory(documentId, AuthSession, "office_background", ClientVersion, false, unitVar5);
      }
    }

    [Serializable]
    internal class CapiClientFactory : FSharpFunc<Unit,Elvera.Api.Interfaces.ICapiClient> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;
      /// <summary>
      /// Handed unchanged to every CapiClient this factory creates.
      /// </summary>
      public bool autoSendPing;

      public CapiClientFactory(Elvera.Api.SpellcheckingApi.SpellcheckingApi _arg25,bool _arg26) {
        @this = _arg25;
        autoSendPing = _arg26;
      }

      public sealed override Elvera.Api.Interfaces.ICapiClient Invoke(Unit unitVar0) {
        // The websocket config is read from the API at each Invoke, not at construction, so each
        // client gets whatever config the API holds at that moment.
        WebSocketWrapper ws = new WebSocketWrapper(@this.capiConfig.BatteriesWebSocketConfig);
        return new CapiClient(ws, autoSendPing);
      }
    }
  }
}
