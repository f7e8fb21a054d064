/*
 * Declares the socket contract for sending messages, subscribing to incoming ones, and converting
 * text between sanitized and unsanitized forms.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSCapiSocketTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSCapiSocket
    {
        Task<SendMessageResponse> SendMessage(OutgoingMessageWrapper request);
        /// <summary>
        /// Existing callers still compile, with a warning; new code should call SubscribeToMessages
        /// below.
        /// </summary>
        [Obsolete("this method has been replaced by subscribeToMessages")]
        Task<GOSNothing> SubscribeToMessage(SubscribeToMessageRequest request);
        Task<GOSNothing> SubscribeToMessages(SubscribeToMessagesRequest request);
        Task<UnsanitizedText> UnsanitizeText(SanitizedText request);
        Task<SanitizedText> SanitizeText(UnsanitizedText request);
    }
}
