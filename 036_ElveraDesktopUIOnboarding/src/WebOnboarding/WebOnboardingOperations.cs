/*
 * Links the onboarding web page and .NET in both directions. Each outgoing call wraps its
 * arguments in an OutMessage subtype, serializes it to JSON and passes the string to the
 * communicator's Send. Strings arriving on the communicator's Receive event go to the PageMessages
 * instance exposed as PageMessages. Dispose only removes that Receive subscription.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Core.Onboarding.OnboardingElements;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Messages;
using Elvera.Utils.Disposable;
using LanguageExt;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using System;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding
{
    public class WebOnboardingOperations : IWebOnboardingOperations, IDisposable
    {
        private readonly IDisposable _disposables;

        private readonly INetToWebCommunicator _communicator;

        /// <summary>
        /// Property names become camelCase, null properties are left out, and enums are written as
        /// camelCase strings. For example, a property FooBar holding enum value SomeValue is sent
        /// as "fooBar": "someValue". The true flag also lets integer enum values be read.
        /// </summary>
        private readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = new List<JsonConverter>{ new StringEnumConverter(new CamelCaseNamingStrategy(), true) }
        };

        public WebOnboardingOperations(INetToWebCommunicator communicator)
        {
            _communicator = communicator;

            var pageMessages = new PageMessages();
            this.PageMessages = pageMessages;

            // Because of this subscription, page messages reach PageMessages from construction on;
            // the DisposeBag entry below holds the matching unsubscription.
            this._communicator.Receive += pageMessages.HandleMessage;

            _disposables = new DisposeBag().Add(
                Disposable.Create(() => this._communicator.Receive -= pageMessages.HandleMessage));
        }

        public IPageMessages PageMessages { get; }

        public void Start(
            UserData user,
            string containerId,
            Option<string> referralContainerId,
            Option<ElementPositions> elementPositions)
        {
            this.SendMessage(new OutMessage.StartMessage(user, containerId, referralContainerId, elementPositions));
        }

        public void ElementPositionsUpdated(ElementPositions elementPositions)
        {
            this.SendMessage(new OutMessage.ElementPositionsUpdatedMessage(elementPositions));
        }

        public void ElementsRemoved(IImmutableSet<Element> removedElements)
        {
            this.SendMessage(new OutMessage.ElementsRemovedMessage(removedElements));
        }

        public void SignedIn(UserData signedInUser)
        {
            this.SendMessage(new OutMessage.SignedInMessage(signedInUser));
        }

        public void SignedOut(string anonymousUserId)
        {
            this.SendMessage(new OutMessage.SignedOutMessage(anonymousUserId));
        }

        public void UserInterfaceEvent(UIEventType eventType)
        {
            this.SendMessage(new OutMessage.UIEventMessage(eventType));
        }

        /// <summary>
        /// After Dispose, incoming page messages no longer reach PageMessages, but the outgoing
        /// methods still send through the communicator.
        /// </summary>
        public void Dispose()
        {
            this._disposables.Dispose();
        }

        private void SendMessage(OutMessage message)
        {
            // Serialization uses the runtime type of message, so all properties of the concrete
            // OutMessage subtype are written.
            var serializedMessage = JsonConvert.SerializeObject(message, this._serializerSettings);

            this._communicator.Send(serializedMessage);
        }
    }
}
