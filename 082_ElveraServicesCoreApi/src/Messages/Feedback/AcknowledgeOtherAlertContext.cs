/*
 * Acknowledgement context for other alerts; it carries no data beyond its type.
 */
namespace Elvera.Services.CoreApi.Messages.Feedback
{
    public class AcknowledgeOtherAlertContext : AcknowledgeAlertContext
    {
        public AcknowledgeOtherAlertContext()
        {
        }
    }
}
