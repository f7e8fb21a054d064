/*
 * Builds a start request for the "applet.cheetah.start" action and sends it to a web view through
 * a shared communicator. It also subscribes to replies under the same action. Callers pass flat
 * values, and these are packed into a nested message object before sending. Because the
 * subscription is made in the constructor, it is in place before any request can go out.
 */
namespace Elvera.Desktop.WebView.ProtocolHandlers
{
    using System.Text.Json.Nodes;

    using Elvera.Desktop.WebView.Interfaces;

    public class CheetahMessageWebViewProtocolHandler
    {
        /// <summary>
        /// One constant keys both the subscription and each outgoing request, so replies are
        /// matched to requests by this name.
        /// </summary>
        private const string _startAction = "applet.cheetah.start";
        private readonly CheetahWebViewCommunicator _webViewCommunicator;

        public CheetahMessageWebViewProtocolHandler(CheetahWebViewCommunicator communicator)
        {
            _webViewCommunicator = communicator;
            _webViewCommunicator.SubscribeToAction(_startAction, OnStartResponseFromWebview);
        }

        public void SendCheetahStartToWebView(string entryPoint, int rangeStart, int rangeEnd, string selectedText, object outerContext, int promptsRemaining, int promptsAllocated, string refillDate)
        {
            // Flat arguments become nested objects: rangeStart 3 and rangeEnd 9 become
            // SelectedRange { Start = 3, End = 9 }, and the three prompt values become UsageInfo.
            var startMessage = new CheetahStartMessage()
            {
                EntryPoint = entryPoint,
                SelectedRange = new CheetahStartMessage.SelectedRangeData() { Start = rangeStart, End = rangeEnd },
                SelectedText = selectedText,
                OuterContext = outerContext,
                UsageInfo = new CheetahStartMessage.UsageData() { PromptsRemaining = promptsRemaining, PromptsAllocated = promptsAllocated, RefillDate = refillDate }
            };
            _webViewCommunicator.SendRequestToWebView(_startAction, startMessage);
        }

        private void OnStartResponseFromWebview(string messageId, JsonNode messageObject)
        {
        }

        /// <summary>
        /// Payload handed to the communicator. OuterContext is typed object, so a value of any type
        /// can be carried.
        /// </summary>
        public class CheetahStartMessage
        {
            public string EntryPoint { get; set; }

            public SelectedRangeData SelectedRange { get; set; }

            public string SelectedText { get; set; }

            public UsageData UsageInfo { get; set; }

            public object OuterContext { get; set; }

            public class SelectedRangeData
            {
                public int Start { get; set; }

                public int End { get; set; }
            }

            public class UsageData
            {
                public int PromptsRemaining { get; set; }

                public int PromptsAllocated { get; set; }

                public string RefillDate { get; set; }
            }
        }
    }
}
