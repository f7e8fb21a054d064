/*
 * Declares the edit-session contract: ten asynchronous calls that insert, paste or copy text and
 * images, read document state and capabilities, set the selection and apply deltas. It also holds
 * the enums for capability status, image format and list type.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSEditSessionTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSEditSession
    {
        Task<GOSNothing> InsertText(InsertTextRequest request);
        Task<GOSNothing> PasteImage(PasteImageRequest request);
        Task<GOSNothing> CopyImage(CopyImageRequest request);
        Task<DocumentState> GetDocumentState(DocumentStateRequest request);
        Task<GOSNothing> InsertAtCaret(InsertAtCaretRequest request);
        Task<GOSNothing> SetSelection(SetSelectionRequest request);
        Task<GOSNothing> ApplyDelta(ApplyDeltaRequest request);
        Task<Capabilities> GetCapabilities(GOSNothing request);
        Task<GOSNothing> CopyText(CopyTextRequest request);
        Task<GOSNothing> PartialPageModeNotificationDismissed(GOSNothing request);
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSEditSessionTypes
{
    /// <summary>
    /// Has three states so that a capability not yet known (Unknown, 1) stays distinct from a
    /// definite No (0); Yes is 2.
    /// </summary>
    public enum CapabilityStatus
    {
        [EnumMember(Value = "no")]
        No,
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "yes")]
        Yes
    }
    /// <summary>
    /// Only PNG, JPEG and GIF have wire strings here.
    /// </summary>
    public enum ImageFormat
    {
        [EnumMember(Value = "png")]
        Png,
        [EnumMember(Value = "jpeg")]
        Jpeg,
        [EnumMember(Value = "gif")]
        Gif
    }
    public enum ListType
    {
        [EnumMember(Value = "number")]
        Number,
        [EnumMember(Value = "bullet")]
        Bullet
    }
} }
