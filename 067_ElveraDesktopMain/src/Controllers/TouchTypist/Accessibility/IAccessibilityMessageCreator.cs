using System.Collections.Generic;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    public interface IAccessibilityMessageCreator
    {
        /// <summary>
        /// The review card's header: which hotkey applies the rewrite.
        /// </summary>
        IEnumerable<AccessibilityTextSegment> CreatePressHotkeyToApplyHeaderMessage();
    }
}
