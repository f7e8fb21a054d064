using Elvera.Services.CoreApi.Enums;

namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// What the user did with an alert, a tone, an autocorrection or a snippet; Type names it, and
    /// only the fields that kind of feedback needs are set (the others are not written).
    /// </summary>
    public class FeedbackMessage : CapiMessage
    {
        public readonly string Action = "feedback";

        public string Type;

        public string AlertId;

        public string Replacement;

        public int? AlternativeIndex;

        public bool? IsLikelyToRead;

        public AlertViewOrigin? Origin;

        public string Emotion;

        public string Before;

        public string After;

        public string Context;

        public string SnippetId;
    }
}
