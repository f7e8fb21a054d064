/*
 * Holds one start message as a tree of mutable properties: the outer class carries the mode, entry
 * point, flag, selection and text, while nested classes group the range, usage, settings and outer
 * context with its items. No member has logic or validation, so unset references stay null and
 * numbers and flags stay zero and false.
 */
using System.Collections.Generic;

namespace Elvera.Desktop.Services.CheetahService.WebView
{
    public class WebViewCheetahStartMessage
    {
        public RevisionModeView DefaultRevisionModeView { get; set; }

        public string EntryPoint { get; set; }

        public bool MergedAssistantEnabled { get; set; }

        public SelectedRangeData SelectedRange { get; set; }

        public string SelectedText { get; set; }

        public CheetahUserState UserState { get; set; }

        public CheetahOuterContext OuterContext { get; set; }

        /// <summary>
        /// Start and End are unchecked integers, so nothing keeps Start at or below End.
        /// </summary>
        public class SelectedRangeData
        {
            public int Start { get; set; }

            public int End { get; set; }
        }

        public class CheetahUserState
        {
            public UsageData Usage { get; set; }

            public CheetahSettings Settings { get; set; }
        }
        
        public class UsageData
        {
            public int PromptsRemaining { get; set; }
            
            public int PromptsAllocated { get; set; }
            
            /// <summary>
            /// Kept as text and never parsed here.
            /// </summary>
            public string RefillDate { get; set; }
        }

        public class CheetahSettings
        {
            public bool InlineQuickReplyEnabled { get; set; }
            
            public bool InlineRewriteEnabled { get; set; }
        }

        public class CheetahOuterContext
        {
            public string Title { get; set; }
            
            /// <summary>
            /// Each key maps to a list of strings, which may be null.
            /// </summary>
            public IDictionary<string, IList<string>> People { get; set; }
            
            public IList<CheetahOuterContextItem> Items { get; set; }
        }

        public class CheetahOuterContextItem
        {
            public string Title { get; set; }

            public string Text { get; set; }
            
            public IDictionary<string, IList<string>> People { get; set; }
        }
    }
}
