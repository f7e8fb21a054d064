using System.Collections.Immutable;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Core.Onboarding.OnboardingElements;
using LanguageExt;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Messages;

/// <summary>
/// Base of the messages sent to the onboarding page; each one names itself in its "type" field,
/// as the page's messages do. An empty option is sent as a missing field.
/// </summary>
internal abstract class OutMessage
{
    protected OutMessage(string type) => Type = type;

    public string Type { get; }

    public class StartMessage : OutMessage
    {
        public StartMessage(UserData user, string containerId, Option<string> referralContainerId, Option<ElementPositions> elementPositions)
            : base("start")
        {
            User = user;
            ContainerId = containerId;
            ReferralContainerId = referralContainerId.IfNoneUnsafe((string?)null);
            ElementPositions = elementPositions.IfNoneUnsafe((ElementPositions?)null);
        }

        public UserData User { get; }
        public string ContainerId { get; }
        public string? ReferralContainerId { get; }
        public ElementPositions? ElementPositions { get; }
    }

    public class ElementPositionsUpdatedMessage : OutMessage
    {
        public ElementPositionsUpdatedMessage(ElementPositions elementPositions) : base("elementPositionsUpdated") =>
            ElementPositions = elementPositions;

        public ElementPositions ElementPositions { get; }
    }

    public class ElementsRemovedMessage : OutMessage
    {
        public ElementsRemovedMessage(IImmutableSet<Element> removedElements) : base("elementsRemoved") =>
            RemovedElements = removedElements;

        public IImmutableSet<Element> RemovedElements { get; }
    }

    public class SignedInMessage : OutMessage
    {
        public SignedInMessage(UserData user) : base("signedIn") => User = user;

        public UserData User { get; }
    }

    public class SignedOutMessage : OutMessage
    {
        public SignedOutMessage(string anonymousUserId) : base("signedOut") => AnonymousUserId = anonymousUserId;

        public string AnonymousUserId { get; }
    }

    public class UIEventMessage : OutMessage
    {
        public UIEventMessage(UIEventType eventType) : base("uiEvent") => EventType = eventType;

        public UIEventType EventType { get; }
    }
}
