/*
 * Implements IUnderlineEngine with empty method bodies, so showing, hiding, setting the focused
 * card and setting visible alerts all return at once, keeping no state and having no effect.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.ViewModel
{
    public class FakeUnderlineEngine : IUnderlineEngine
    {
        public void Dispose()
        {
        }

        public void Hide()
        {
        }

        public void SetFocusedCard(ICardViewModel focusedCard)
        {
        }

        /// <summary>
        /// The sequence is never enumerated, so a lazily built collection passed in is never
        /// evaluated.
        /// </summary>
        public void SetVisibleAlerts(IEnumerable<ICardViewModel> visibleAlerts)
        {
        }

        public void Show()
        {
        }
    }
}
