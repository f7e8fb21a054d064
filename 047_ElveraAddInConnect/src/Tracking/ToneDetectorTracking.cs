using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Interfaces.Tracking;
using Microsoft.FSharp.Core;
using static Elvera.Tracking.TrackingClient;

namespace Elvera.Tracking
{
    /// <summary>The tone detector's events, of the add-in or (with an id) of one document.</summary>
    public class ToneDetectorTracking : IToneDetectorTracking
    {
        private readonly TrackingClient tracking;
        private readonly string docId;
        private readonly int? sessionId;

        public ToneDetectorTracking(TrackingClient tracking, string docId, int? sessionId)
        {
            this.tracking = tracking;
            this.docId = docId;
            this.sessionId = sessionId;
        }

        private void Event(string eventName, string action, params KeyValuePair<string, Json.JsonValue>[] props)
        {
            tracking.Event(eventName, action, props.Concat(new[] { Pair("docId", docId), Pair("docSessionId", sessionId ?? 0) }).ToArray());
        }

        public void TrackSidebarEmojiClicked() => Event("toneDetectorEmoji-button-click", "click", Pair("placement", "sidebar"));

        public void TrackRibbonEmojiClicked() => Event("toneDetectorEmoji-button-click", "click", Pair("placement", "ribbon"));

        public void TrackToneFeedbackClicked(string emotionName, FSharpOption<BrandToneLabel> brandToneLabel, EmotionFeedback userFeedback) =>
            Event("toneFeedback-button-click", "click", Pair("emotion", emotionName),
                Pair("brandTone", brandToneLabel == null ? null : brandToneLabel.Value.ToString()), Pair("feedback", userFeedback.ToString()));

        public void TrackCloseWindowsClicked() => Event("toneDetectorClose-button-click", "click");

        public void TrackWindowAutoClosed() => Event("toneDetector-window-close", "close");

        public void TrackWindowOpened(bool brandTonesEnabled, int emotionsCount, IEnumerable<Tuple<string, FSharpOption<BrandToneLabel>>> emotions) =>
            Event("toneDetector-window-show", "show", Pair("brandTonesEnabled", brandTonesEnabled), Pair("emotionsCount", emotionsCount),
                Pair("emotions", string.Join(",", emotions.Select(e => e.Item1))));
    }
}
