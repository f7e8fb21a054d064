/*
 * Accept-alert context carrying free text, stored from the constructor after passing through
 * Guard.CheckIfNull.
 */
using Elvera.Batteries;

namespace Elvera.Services.CoreApi.Messages.Feedback
{
    public class AcceptAlertText : AcceptAlertContext
    {
        public string Text { get; }

        public AcceptAlertText(string text)
        {
            Text = Guard.CheckIfNull(text, nameof(text));
        }
    }
}
