/*
 * Common abstract base type for the accept-alert contexts AcceptAlertAlternative and
 * AcceptAlertText.
 */
namespace Elvera.Services.CoreApi.Messages.Feedback
{
    public abstract class AcceptAlertContext
    {
        protected AcceptAlertContext()
        {
        }
    }
}
