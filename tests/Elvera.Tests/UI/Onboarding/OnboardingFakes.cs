using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Desktop.Gnar;
using Elvera.Json;
using Elvera.Services.Auth;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Tracking.Gnar;
using Elvera.Utils;
using LanguageExt;
using Microsoft.FSharp.Core;

namespace Elvera.Tests.UI.Onboarding
{
    /// <summary>
    /// The Gnar client under the app's business metric tracker: keeps each event as its name
    /// followed by its properties' JSON.
    /// </summary>
    internal sealed class RecordingGnarClient : IGnarClient
    {
        public List<string> Events { get; } = new List<string>();

        public BusinessMetricTracker Tracker() => new BusinessMetricTracker(new WinExtensionGnarClient(this));

        public GnarClientEnvironment Environment => null;

        public void Send(FSharpOption<UserId> userId, string eventName, FSharpOption<JsonObject> eventProperties) =>
            Events.Add(eventName + (eventProperties == null ? "" : JsonValue.serialize(JsonValue.NewObject(eventProperties.Value))));

        public void Send(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> category, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProperties) =>
            Send(userId, eventName, eventProperties);

        public void SendLite(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> category, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProperties) =>
            Send(userId, eventName, eventProperties);

        public Task<bool> Flush() => Task.FromResult(true);
    }

    /// <summary>
    /// The app's sign-in as the onboarding and the hub see it: it keeps the calls made to it, and
    /// Identify changes the user as a finished sign-in does, telling the listeners and then the
    /// IdentityChanged handlers.
    /// </summary>
    internal sealed class FakeAuthManager : IAuthManager
    {
        public event Event<AuthResult, AuthIntent> IdentityChanged;

        public List<string> Calls { get; } = new List<string>();

        public ListenerCollection<IAuthListener> Listeners { get; } = new ListenerCollection<IAuthListener>();

        public IAuthController AuthController => null;

        public AuthStatus AuthStatus { get; private set; } = AuthStatus.Anonymous;

        public string AuthStatusReason => "";

        public AuthorizationType AuthorizationType => default;

        public UserInfo UserInfo { get; private set; } = new UserInfo("anonymous-1", null, true, false, false);

        public Option<InstitutionInfo> InstitutionInfo => Option<InstitutionInfo>.None;

        public ManagedModeOrganizationInfo ManagedModeOrganizationInfo => null;

        public Task LogInAsync(UiArea uiArea = default, bool askUpgrade = false, bool triggerGoggleFlow = false, string secretRandomCookieQueryParam = "") =>
            Record($"LogIn {uiArea}");

        public Task LogInAsync(UiArea uiArea, bool askUpgrade, string secretRandomCookieQueryParam) => Record($"LogIn {uiArea}");

        public Task SignUpAsync(UiArea uiArea) => Record($"SignUp {uiArea}");

        public Task SaveCustomFieldToUserData(string field, string value) => Record($"Save {field}={value}");

        public void Identify(UserInfo user, AuthIntent intent, AuthStatus status = AuthStatus.Auth)
        {
            var result = new AuthResult(status, user, Option<InstitutionInfo>.None, null, default, "");
            if (status != AuthStatus.InProgress)
            {
                AuthStatus = status;
                UserInfo = user;
            }

            Listeners.ForEach(listener => listener.OnIdentityChanged(result, intent));
            IdentityChanged?.Invoke(result, intent);
        }

        private Task Record(string call)
        {
            Calls.Add(call);
            return Task.CompletedTask;
        }
    }
}
