/*
 * Turns text messages from the onboarding page into typed .NET events. HandleMessage parses the
 * raw string into an InMessage, then raises Ready with the page's version, SignIn, SignUp, or
 * Finish with the next flow type. Text that fails to parse becomes an exception instead.
 */
using Elvera.Desktop.Core.Onboarding;
using Elvera.Utils;
using LanguageExt;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Messages;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding
{
    internal class PageMessages : IPageMessages
    {
        public event Common.Batteries.Events.Event<System.Version>? Ready;

        public event Common.Batteries.Events.Event? SignIn;

        public event Common.Batteries.Events.Event? SignUp;

        public event Common.Batteries.Events.Event<Option<NextFlowType>>? Finish;

        public void HandleMessage(string message)
        {
            // BiIter runs one of two callbacks: the first lambda for a parsed message, or
            // RaiseArgumentError with the failure text.
            InMessage.TryParse(message)
                .BiIter(
                    (inMessage) =>
                    {
                        // A parsed message type with no case here is ignored.
                        switch (inMessage)
                        {
                            case InMessage.ReadyMessage readyMessage:
                                this.Ready?.Invoke(readyMessage.Version);
                                break;

                            case InMessage.SignInMessage:
                                this.SignIn?.Invoke();
                                break;

                            case InMessage.SignUpMessage:
                                this.SignUp?.Invoke();
                                break;

                            case InMessage.FinishMessage finishMessage:
                                this.Finish?.Invoke(finishMessage.NextFlowType.ToOption());
                                break;

                            default:
                                break;
                        }
                    },
                    RaiseArgumentError);
        }
        /// <summary>
        /// The exception is thrown inside HandleMessage, so it surfaces in whatever delivered the
        /// message, such as the communicator's Receive event.
        /// </summary>
        private static void RaiseArgumentError(string argumentErrorMessage)
        {
            throw new System.ArgumentOutOfRangeException(argumentErrorMessage);
        }
    }
}
