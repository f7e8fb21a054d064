using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.ToneDetector;
using Microsoft.FSharp.Core;

namespace Elvera.AddIn.Interfaces.Tracking
{
    public interface IToneDetectorTracking
    {
        /// <summary>
        /// Track clicking on the tone emotion emoji in the sidebar window.
        /// We track the number of times that users use this feature.
        /// </summary>
        void TrackSidebarEmojiClicked();
        
        /// <summary>
        /// Track clicking on the emoji in the top-left corner.
        /// </summary>
        void TrackRibbonEmojiClicked();
        /// <summary>
        /// Takes F# options, so C# callers pass FSharpOption.Some(label) or FSharpOption.None,
        /// which is null at runtime; emotion tuples follow the same rule.
        /// </summary>
        void TrackToneFeedbackClicked(string emotionName, FSharpOption<BrandToneLabel> brandToneLabel, EmotionFeedback userFeedback);
        void TrackCloseWindowsClicked();
        void TrackWindowAutoClosed();
        void TrackWindowOpened(bool brandTonesEnabled, int emotionsCount, IEnumerable<Tuple<string, FSharpOption<BrandToneLabel>>> emotions);
    }
}
