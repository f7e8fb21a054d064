/*
 * Underline surface contract: Show and Hide toggle it, and callers push the visible cards and the
 * focused card.
 */
using System;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public interface IUnderlineEngine : IDisposable
  {
    void Show();
    void Hide();
    void SetVisibleAlerts(IEnumerable<ICardViewModel> visibleAlerts);
    void SetFocusedCard(ICardViewModel focusedCard);
  }
}
