/*
 * Declares the host contract, with calls to initialize, signal visual and interaction readiness,
 * resize, close, start a drag move, log, open URLs and open the settings menu, plus the enums that
 * its requests use. Every call is asynchronous. Initialize and Resize return typed responses, and
 * the other eight complete with GOSNothing.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSHostTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSHost
    {
        Task<InitializeResponse> Initialize(InitializeRequest request);
        Task<GOSNothing> VisuallyReady(GOSNothing request);
        Task<GOSNothing> InteractionReady(InteractionReadyRequest request);
        /// <summary>
        /// It is marked obsolete without the error flag, so callers still compile but get a
        /// warning. Resize replaces it and returns a ResizeResponse.
        /// </summary>
        [Obsolete("Use resize()")]
        Task<GOSNothing> ResizeFrame(GOSSharedTypes.Size request);
        Task<ResizeResponse> Resize(ResizeRequest request);
        Task<GOSNothing> RequestClose(RequestCloseOptions request);
        /// <summary>
        /// The request is a LanguageExt Option, so callers may pass None when they have no
        /// StartDragMoveRequest.
        /// </summary>
        Task<GOSNothing> StartDragMove(LanguageExt.Option<StartDragMoveRequest> request);
        Task<GOSNothing> Log(LogRequest request);
        Task<GOSNothing> OpenURL(OpenURLRequest request);
        Task<GOSNothing> TriggerSettingsMenu(TriggerSettingsRequest request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSHostTypes
{
    public enum CloseDepth
    {
        [EnumMember(Value = "all")]
        All,
        [EnumMember(Value = "selfOnly")]
        SelfOnly
    }
    /// <summary>
    /// Inside GOSHostTypes this name hides System.Environment, so code there must write
    /// System.Environment to reach the framework class.
    /// </summary>
    public enum Environment
    {
        [EnumMember(Value = "prod")]
        Prod,
        [EnumMember(Value = "preprod")]
        Preprod,
        [EnumMember(Value = "qa")]
        Qa,
        [EnumMember(Value = "dev")]
        Dev
    }
    /// <summary>
    /// Declared from debug to error, so the numeric values rise from 0 to 3 in that order.
    /// </summary>
    public enum LogLevel
    {
        [EnumMember(Value = "debug")]
        Debug,
        [EnumMember(Value = "info")]
        Info,
        [EnumMember(Value = "warn")]
        Warn,
        [EnumMember(Value = "error")]
        Error
    }
    public enum Platform
    {
        [EnumMember(Value = "macos")]
        Macos,
        [EnumMember(Value = "windows")]
        Windows,
        [EnumMember(Value = "extension")]
        Extension,
        [EnumMember(Value = "editor")]
        Editor,
        [EnumMember(Value = "unknown")]
        Unknown
    }
    public enum ResizePossibility
    {
        [EnumMember(Value = "horizontal")]
        Horizontal,
        [EnumMember(Value = "vertical")]
        Vertical,
        [EnumMember(Value = "both")]
        Both,
        [EnumMember(Value = "none")]
        None,
        [EnumMember(Value = "exact")]
        Exact,
        [EnumMember(Value = "min")]
        Min
    }
} }
