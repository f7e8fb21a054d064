/*
 * Holds an alternative index as an accept-alert context, storing whatever
 * Guard.CheckIfGreaterOrZero returns for the constructor argument.
 */
using Elvera.Batteries;

namespace Elvera.Services.CoreApi.Messages.Feedback
{
    public class AcceptAlertAlternative : AcceptAlertContext
    {
        public int AlternativeIndex { get; }

        public AcceptAlertAlternative(int alternativeIndex)
        {
            AlternativeIndex = Guard.CheckIfGreaterOrZero(alternativeIndex, nameof(alternativeIndex));
        }
    }
}
