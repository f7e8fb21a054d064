using System.Collections.Immutable;
using Elvera.Desktop.Core.Onboarding.OnboardingElements;
using LanguageExt;

namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// The app's side of the onboarding page: what it tells the page, and what the page tells it.
    /// </summary>
    public interface IWebOnboardingOperations
    {
        IPageMessages PageMessages { get; }

        void Start(UserData user, string containerId, Option<string> referralContainerId, Option<ElementPositions> elementPositions);

        void ElementPositionsUpdated(ElementPositions elementPositions);

        void ElementsRemoved(IImmutableSet<Element> removedElements);

        void SignedIn(UserData signedInUser);

        void SignedOut(string anonymousUserId);

        void UserInterfaceEvent(UIEventType eventType);
    }
}
