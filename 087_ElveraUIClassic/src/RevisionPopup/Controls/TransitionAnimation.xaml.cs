using System;
using System.Windows.Controls;
using JetBrains.Annotations;
using Elvera.UI.Classic.RevisionPopup.Enums;

namespace Elvera.UI.Classic.RevisionPopup.Controls
{
    /// <summary>
    /// Settings for one animated card transition. The new content is fetched through GetNewContent
    /// instead of being passed in, so the value can be produced when the transition needs it.
    /// </summary>
    public class TransitionArgs
    {
        /// <summary>
        /// Function to get content bound to the ContentControl after animation
        /// </summary>
        [NotNull] public Func<object> GetNewContent { get; }
        
        /// <summary>
        /// Action to perform when animation is over. For example, setting Visibility = Hidden
        /// </summary>
        [NotNull] public Action TransitionOver { get; }

        /// <summary>
        /// Type of animation to be performed
        /// </summary>
        public AnimationType AnimationType { get; }

        /// <summary>
        /// Direction of slide animation (if AnimationType is CardSlide)
        /// </summary>
        public SlideDirection SlideDirection { get; }

        /// <summary>
        /// Delay after animation (if AnimationType is Checkmark) during which checkmark icon with text is on display
        /// </summary>
        public int CheckmarkDelayMilliseconds { get; }

        /// <summary>
        /// Text to display (if AnimationType is Checkmark)
        /// </summary>
        [NotNull] public string CheckmarkText { get; }

        /// <summary>
        /// The defaults give a right-to-left card slide with no checkmark delay and empty checkmark
        /// text. The [NotNull] marks are analysis hints only, and nothing here rejects null
        /// arguments.
        /// </summary>
        public TransitionArgs([NotNull] Func<object> getNewContent, [NotNull] Action transitionOver,
            AnimationType animationType = AnimationType.CardSlide, SlideDirection slideDirection = SlideDirection.RightToLeft,
            int checkmarkDelayMilliseconds = 0, [NotNull] string checkmarkText = "")
        {
            GetNewContent = getNewContent;
            TransitionOver = transitionOver;
            AnimationType = animationType;
            SlideDirection = slideDirection;
            CheckmarkDelayMilliseconds = checkmarkDelayMilliseconds;
            CheckmarkText = checkmarkText;
        }
    }
}
