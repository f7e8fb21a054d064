/*
 * Base for assistant card content. It fixes the accept button style at construction and supplies
 * overridable defaults: dismiss shown, card not modal, accept label and tooltip taken from
 * resources, and an empty OnAccepted hook.
 */
using Elvera.UI.Common.Interfaces;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
  public abstract class AssistantCardViewModel : ViewModelBase, IContent
  {
    protected AssistantCardViewModel(Enums.AcceptButtonStyle acceptStyle)
    {
      AcceptStyle = acceptStyle;
    }

    public Enums.AcceptButtonStyle AcceptStyle { get; }

    public virtual bool IsDismissVisible => true;

    public virtual bool IsModalCard => false;

    /// <summary>
    /// Only the Hidden style hides the accept button; every other style shows it.
    /// </summary>
    public virtual bool IsAcceptVisible => AcceptStyle != Enums.AcceptButtonStyle.Hidden;

    public virtual string AcceptText => Properties.Resources.Card_Default_Accept_ButtonText;

    public virtual string AcceptToolTipText => Properties.Resources.Card_Defafult_Accept_ButtonTooltip;

    public virtual void OnAccepted()
    {
    }
  }
}
