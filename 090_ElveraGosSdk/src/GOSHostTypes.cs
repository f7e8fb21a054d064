using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSHostTypes
    {
        /// <summary>
        /// The applet's first call, with the size it wants to start at.
        /// </summary>
        public class InitializeRequest
        {
            public InitializeRequest(GOSSharedTypes.Size initialSize)
            {
                InitialSize = initialSize;
            }

            public GOSSharedTypes.Size InitialSize { get; private set; }
        }

        /// <summary>
        /// The version of each protocol the host speaks, in the order the desktop's lifecycle handler
        /// passes them.
        /// </summary>
        public class ProtocolVersions
        {
            public ProtocolVersions(string focusContext, string capiSocket, string cheetah, string sqlite, string editSession, string host, string userAccount, string alerts, string sdui)
            {
                Alerts = alerts;
                CapiSocket = capiSocket;
                Cheetah = cheetah;
                EditSession = editSession;
                FocusContext = focusContext;
                Host = host;
                Sdui = sdui;
                Sqlite = sqlite;
                UserAccount = userAccount;
            }

            public string Alerts { get; private set; }

            public string CapiSocket { get; private set; }

            public string Cheetah { get; private set; }

            public string EditSession { get; private set; }

            public string FocusContext { get; private set; }

            public string Host { get; private set; }

            public string Sdui { get; private set; }

            public string Sqlite { get; private set; }

            public string UserAccount { get; private set; }
        }

        /// <summary>
        /// The frame the host gave the applet, and how it may still be resized.
        /// </summary>
        public class Frame
        {
            public Frame(int width, int height, ResizePossibility resizePossibility)
            {
                Width = width;
                Height = height;
                ResizePossibility = resizePossibility;
            }

            public int Width { get; private set; }

            public int Height { get; private set; }

            public ResizePossibility ResizePossibility { get; private set; }
        }

        /// <summary>
        /// The host's answer to Initialize: who the host is and what it speaks.
        /// </summary>
        public class InitializeResponse
        {
            public InitializeResponse(string version, ProtocolVersions protocolVersions, Platform platform, Environment environment, string clientType, string clientVersion, string containerId, Option<GOSHostTypes.Frame> frame, string userId, Option<string> sduiSchemaVersion, Option<string> cheetahProtocolVersion, Option<string[]> arguments)
            {
                Version = version;
                ProtocolVersions = protocolVersions;
                Platform = platform;
                Environment = environment;
                ClientType = clientType;
                ClientVersion = clientVersion;
                ContainerId = containerId;
                Frame = frame;
                UserId = userId;
                SduiSchemaVersion = sduiSchemaVersion;
                CheetahProtocolVersion = cheetahProtocolVersion;
                Arguments = arguments;
            }

            public string Version { get; private set; }

            public ProtocolVersions ProtocolVersions { get; private set; }

            public Platform Platform { get; private set; }

            public Environment Environment { get; private set; }

            public string ClientType { get; private set; }

            public string ClientVersion { get; private set; }

            public string ContainerId { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<GOSHostTypes.Frame> Frame { get; private set; }

            public string UserId { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<string> SduiSchemaVersion { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<string> CheetahProtocolVersion { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<string[]> Arguments { get; private set; }
        }

        public class InteractionReadyRequest
        {
            public InteractionReadyRequest(bool success, Option<string> feature)
            {
                Success = success;
                Feature = feature;
            }

            public bool Success { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<string> Feature { get; private set; }
        }

        /// <summary>
        /// A log line from the applet with its key/value data.
        /// </summary>
        public class LogRequest
        {
            public LogRequest(LogLevel level, string message, Dictionary<string, object> data)
            {
                Level = level;
                Message = message;
                Data = data;
            }

            public LogLevel Level { get; private set; }

            public string Message { get; private set; }

            public Dictionary<string, object> Data { get; private set; }
        }

        public class OpenURLRequest
        {
            public OpenURLRequest(string url, Option<bool> isUpgradeFlowInitiator)
            {
                Url = url;
                IsUpgradeFlowInitiator = isUpgradeFlowInitiator;
            }

            public string Url { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<bool> IsUpgradeFlowInitiator { get; private set; }
        }

        public class ResizeRequest
        {
            public ResizeRequest(GOSSharedTypes.Size size)
            {
                Size = size;
            }

            public GOSSharedTypes.Size Size { get; private set; }
        }

        public class ResizeResponse
        {
            public ResizeResponse(Frame frame)
            {
                Frame = frame;
            }

            public Frame Frame { get; private set; }
        }

        /// <summary>
        /// How much the close takes down; see CloseDepth.
        /// </summary>
        public class RequestCloseOptions
        {
            public RequestCloseOptions(Option<CloseDepth> depth)
            {
                Depth = depth;
            }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<CloseDepth> Depth { get; private set; }
        }

        /// <summary>
        /// Carries no fields: the drag starts from where the pointer is.
        /// </summary>
        public class StartDragMoveRequest
        {
            public StartDragMoveRequest()
            {
            }
        }

        /// <summary>
        /// The rectangle that was clicked, for the menu to open beside.
        /// </summary>
        public class TriggerSettingsRequest
        {
            public TriggerSettingsRequest(GOSSharedTypes.Rect clickTarget)
            {
                ClickTarget = clickTarget;
            }

            public GOSSharedTypes.Rect ClickTarget { get; private set; }
        }
    }
}
