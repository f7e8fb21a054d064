/*
 * Reports the owning text block to UI Automation as a hyperlink and inherits all other behaviour
 * from the standard text block peer.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Controls
{
    internal class TextLinkAutomationPeer : TextBlockAutomationPeer
    {
        public TextLinkAutomationPeer(TextBlock owner) : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Hyperlink;
        }
    }
}
