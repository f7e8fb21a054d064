using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Api.Data;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Api.Interfaces
{
    public interface IApiModel : IDisposable
    {
        ISpellcheckingSession StartSpellcheckingSession(CheckingToggles toggles);
    }

    public interface IAuthSession : IClientSession<Tuple<AuthDetails, AuthUserData, DapiUserData>, AuthSessionStatus, AuthSessionError>
    {
        Task<FSharpOption<string>> GetLimitedAuthKey();

        IProofitApiClient ProofitApi { get; }
    }

    public interface ICapiSession : IClientSession<CapiSessionState, CapiStartResult, CapiSessionError>
    {
        ICapiClient CapiClient { get; }

        IAuthSession AuthSession { get; }
    }

    public interface IClientSession<sessionContext, sessionState, sessionError> : IDisposable
    {
        FSharpAsync<T> ExecuteIn<T>(FSharpFunc<sessionContext, FSharpAsync<SessionResult<T, sessionError>>> action);

        IObservableProperty<SessionStatus<sessionState>> SessionStatus { get; }
    }

    public interface IEndpointsApiClient
    {
        Uri GetUpgradeUrl(string userId, FSharpOption<string> limitedAuthKey, string extraPreEscaped, string lensedAlerts);

        Uri GetProfileUrl(EditorRedirectParams redirectTo, string userId);

        Uri Register { get; }

        Uri ForgotMyPassword { get; }

        Uri HelpCenter { get; }

        Uri HelpSupport { get; }

        Uri Faq { get; }

        Uri Browsers { get; }

        Uri TermsOfServices { get; }

        Uri ElveraForBusinessUrl { get; }
    }

    public interface ISessionConnectionStatus
    {
        IObservableProperty<WebSocketConnectionStatus> WebSocketConnectionStatus { get; }

        IObservableProperty<SessionStatus<AuthSessionStatus>> AuthSessionStatus { get; }

        IObservableProperty<SessionStatus<CapiStartResult>> CapiSessionStatus { get; }

        IObservable<bool> WebSocketConnectionObservable { get; }
    }

    public interface ISpellcheckingApi
    {
        IApiModel CreateApiModel(DocumentId documentId, Genre genre);

        IApiModel CreateApiModel(DocumentId documentId, Goals goals);

        ISpellcheckingSession StartBackgroundSpellcheckingSession(DocumentId documentId);

        IAuthSession AuthSession { get; }
    }

    public interface ISpellcheckingSession : IDisposable
    {
        ISessionConnectionStatus ConnectionStatus { get; }

        ICapiSession CapiSession { get; }

        IUnboundMessages UnboundMessages { get; }

        FSharpAsync<SubmitResult> SubmitOT(IEnumerable<CapiTextOperation> operations);

        FSharpAsync<SubmitResult> SubmitPlagiarism();

        FSharpAsync<FSharpOption<Unit>> AlertViewed(Alert alert);

        FSharpAsync<FSharpOption<Unit>> EmotionFeedback(string emotion, Feedback feedback);

        FSharpAsync<FSharpOption<FeedbackAlertAck>> IgnoreAlert(Alert alert);

        FSharpAsync<FSharpOption<FeedbackAlertAck>> Mute(MuteType muteType, MuteScope scope, IEnumerable<string> muteCategories);

        FSharpAsync<FSharpOption<FeedbackAlertAck>> AddToDictionary(Alert alert);

        FSharpAsync<EnhancementResult> Enhancement(int position);

        FSharpAsync<FSharpOption<FeedbackAlertAck>> IgnoreAll(Alert alert);

        FSharpAsync<FSharpOption<FeedbackAlertAck>> AlertAccepted(Alert alert, string replacement);

        FSharpAsync<FSharpOption<FeedbackAlertAck>> AlertUndo(Alert alert);

        IObservable<bool> WebSocketConnectionObservable { get; }
    }

    public interface ISubscriptionApiClient
    {
        FSharpAsync<FSharpOption<SubscriptionUserData>> GetUserSubscriptionSettings(AuthDetails auth);
    }

    public interface IUnboundMessages
    {
        IObservable<Removed> AlertRemoved { get; }

        IObservable<Emotions> Emotions { get; }
    }

    public interface IUpdateApiClient
    {
        FSharpAsync<FSharpOption<UpdateApiItem>> CheckForUpdates();

        FSharpAsync<FSharpOption<UpdateApiItem>> CheckForUpdates(FSharpOption<DateTime> installationFailed, FSharpOption<DateTime> loadingFailed, UserInfo userInfo, EnvironmentInfo envInfo);
    }
}
