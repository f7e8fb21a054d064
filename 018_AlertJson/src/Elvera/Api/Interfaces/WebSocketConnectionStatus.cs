using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>The state of the checking websocket.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class WebSocketConnectionStatus
    {
        public static class Tags
        {
            public const int Disconnected = 0;
            public const int Connecting = 1;
            public const int Connected = 2;
            public const int WsConnectionClosed = 3;
            public const int WsError = 4;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly WebSocketConnectionStatus _unique_Disconnected = new _Disconnected();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly WebSocketConnectionStatus _unique_Connecting = new _Connecting();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly WebSocketConnectionStatus _unique_Connected = new _Connected();

        [DebuggerNonUserCode]
        internal WebSocketConnectionStatus()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static WebSocketConnectionStatus Disconnected => _unique_Disconnected;

        public bool IsDisconnected => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static WebSocketConnectionStatus Connecting => _unique_Connecting;

        public bool IsConnecting => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static WebSocketConnectionStatus Connected => _unique_Connected;

        public bool IsConnected => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static WebSocketConnectionStatus NewWsConnectionClosed(ushort item) => new WsConnectionClosed(item);

        public bool IsWsConnectionClosed => this is WsConnectionClosed;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static WebSocketConnectionStatus NewWsError(string item) => new WsError(item);

        public bool IsWsError => this is WsError;

        [Serializable]
        internal sealed class _Disconnected : WebSocketConnectionStatus
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Connecting : WebSocketConnectionStatus
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Connected : WebSocketConnectionStatus
        {
            public override int Tag => 2;
        }

        [Serializable]
        public sealed class WsConnectionClosed : WebSocketConnectionStatus
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly ushort item;

            internal WsConnectionClosed(ushort item)
            {
                this.item = item;
            }

            public override int Tag => 3;

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public ushort Item => this.item;
        }

        [Serializable]
        public sealed class WsError : WebSocketConnectionStatus
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string item;

            internal WsError(string item)
            {
                this.item = item;
            }

            public override int Tag => 4;

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            public string Item => this.item;
        }
    }
}
