using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The types that the alerts callbacks and requests name. Wire values come from the request
    /// comments (click types) and the page's scroll options; nothing in this tree reads their other
    /// members, so they carry none.
    /// </summary>
    public static partial class GOSAlertsTypes
    {
        /// <summary>
        /// An alert as the page passes it to a callback.
        /// </summary>
        public class Alert
        {
            /// <summary>
            /// Where an alert's text sits, as UTF-16 offsets.
            /// </summary>
            public class TextRange
            {
                public TextRange(int start, int end)
                {
                    Start = start;
                    End = end;
                }

                [JsonPropertyName("start")]
                public int Start { get; private set; }

                [JsonPropertyName("end")]
                public int End { get; private set; }
            }
        }

        /// <summary>
        /// The collection the page renders, passed to the collection handler.
        /// </summary>
        public class AlertContentCollection
        {
        }

        /// <summary>
        /// The pointer event that led to a click, view or action callback.
        /// </summary>
        public class GOSPointerEvent
        {
        }

        public class ViewAction
        {
        }

        public class ActionResult
        {
        }

        public class ActionType
        {
        }

        /// <summary>
        /// Why ApplyAlerts was called: a click on "Fix", a double click on the indicator, or a call
        /// from the integrator.
        /// </summary>
        public enum PointerType
        {
            [EnumMember(Value = "click")]
            Click,
            [EnumMember(Value = "dblclick")]
            Dblclick,
            [EnumMember(Value = "trigger")]
            Trigger
        }

        /// <summary>
        /// Where the alert lands in its container after scrolling.
        /// </summary>
        public enum ScrollLogicalOrientation
        {
            [EnumMember(Value = "start")]
            Start,
            [EnumMember(Value = "center")]
            Center,
            [EnumMember(Value = "end")]
            End,
            [EnumMember(Value = "nearest")]
            Nearest
        }

        public enum ScrollBehavior
        {
            [EnumMember(Value = "auto")]
            Auto,
            [EnumMember(Value = "smooth")]
            Smooth
        }
    }
}
