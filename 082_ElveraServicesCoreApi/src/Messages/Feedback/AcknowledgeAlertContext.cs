/*
 * Abstract, data-free base for the acknowledgement contexts of other and takeaway alerts.
 */
namespace Elvera.Services.CoreApi.Messages.Feedback
{
    public abstract class AcknowledgeAlertContext
    {
        protected AcknowledgeAlertContext()
        {
        }
    }
}
