using System;
using System.Collections.Generic;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Messages.Feedback;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Session;
using Elvera.Utils.CollectionUpdateTracking;
using TextOperation = Elvera.Services.CoreApi.Models.CapiTextOperation;

namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// The checking of one text over the checking service: text goes in through Update, alerts
    /// come back to the Listener, and feedback on them goes out.
    /// </summary>
    public interface ICapiSession : IDisposable
    {
        event Event<CollectionUpdates<RawHeatline>> HeatlinesUpdated;
        event Event<float> AttentionScoreUpdated;
        event Event<SessionState> StateChanged;
        event Event TextCheckStarted;
        event Event<bool> TextCheckFinished;
        event Event<RawAttentionWidget> ReadersAttentionReceived;
        event Event<SDUIAdd> SduiAddReceived;
        event Event<SDUIRemove> SduiRemoveReceived;
        event Event<SDUIUpdate> SduiUpdateReceived;

        /// <summary>
        /// The touch typist's messages from the service ("touch_typist:..." actions), as the service wrote them.
        /// </summary>
        event Event<string> TouchTypistMessageReceived;

        /// <summary>
        /// A text-actions reply ("text_actions:..." action), as the service wrote it.
        /// </summary>
        event Event<string> TextActionReceived;

        /// <summary>
        /// An AI writing reply ("cheetah:..." action), as the service wrote it.
        /// </summary>
        event Event<string> CheetahMessageReceived;

        ICapiSessionListener Listener { get; set; }

        object InternalLockDoNotUseUnlessYouKnowWhatYouAreDoing { get; }

        /// <summary>
        /// The id the service gave this session when it started; null before that.
        /// </summary>
        string SessionUuid { get; }

        /// <summary>
        /// Connects and starts the session; the task ends once the service has started it.
        /// </summary>
        ITask Start();

        void Stop();

        /// <summary>
        /// Takes the whole current text: returns the alerts the edit moved or dropped and the
        /// operations that turned the previous text into this one.
        /// </summary>
        (CollectionUpdates<Alert> Updates, IList<TextOperation> TextOperations) Update(string text);

        void DismissAlert(string alertId);

        void AcceptAlert(string alertId, AcceptAlertContext acceptContext);

        void AcknowledgeAlert(string alertId, AcknowledgeAlertContext acknowledgeContext);

        void ViewAlert(string alertId, AlertViewOrigin origin);

        void AddToDictionary(string alertId);

        void RequestSnippets();

        void SendEmotionFeedback(string emotionName, EmotionFeedbackOption emotionFeedback);

        void SendAutocorrectFeedback(AutocorrectFeedbackOption type, string before, string after, string context);

        void SendSnippetAccepted(string snippetId);

        /// <summary>
        /// Sends a touch typist's message, given as its JSON; dropped while the session is not started.
        /// </summary>
        void SendTouchTypistMessage(string json);

        /// <summary>
        /// Sends a text-actions request, given as its JSON; dropped while the session is not started.
        /// </summary>
        void SendTextAction(string json);

        /// <summary>
        /// Sends an AI writing message, given as its JSON; returns the id the connection numbered it
        /// with, which the service's replies name as their prompt's, or 0 while the session is not
        /// started (it is dropped then).
        /// </summary>
        int SendCheetahMessage(string json);
    }
}
