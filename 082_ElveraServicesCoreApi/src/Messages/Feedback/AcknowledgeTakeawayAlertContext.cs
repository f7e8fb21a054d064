/*
 * Takeaway-alert acknowledgement context whose single flag, IsLikelyToRead, is fixed at
 * construction and read-only.
 */
namespace Elvera.Services.CoreApi.Messages.Feedback
{
    public class AcknowledgeTakeawayAlertContext : AcknowledgeAlertContext
    {
        public bool IsLikelyToRead { get; }

        public AcknowledgeTakeawayAlertContext(bool isLikelyToRead)
        {
            IsLikelyToRead = isLikelyToRead;
        }
    }
}
