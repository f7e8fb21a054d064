/*
 * Turns one JSON message text into a typed InMessage subclass, and reports bad JSON, a missing
 * "type" or an unknown type as a Left error string. TryParse parses the text once to read "type".
 * DeserializeMessage then maps that string to a subclass and has Newtonsoft deserialize the whole
 * original text into it. A "duplexRequest" is parsed a second time to read "action", which must
 * name a DuplexAction; only AuthorizedHttp has a case. The nested classes are plain property bags.
 */
using System;
using Elvera.Common.Batteries.Text;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Core.Onboarding.AuthorizedHttp;
using LanguageExt;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Messages;

internal abstract class InMessage
{
    /// <summary>
    /// Example: {"type":"upgrade","fromPlansTable":true} yields Right(UpgradeMessage) with
    /// FromPlansTable true, because Newtonsoft matches property names ignoring case. Text that is
    /// not a JSON object yields Left carrying the parser's exception message.
    /// </summary>
    public static Either<string, InMessage> TryParse(string message) =>
        Try(() => JObject.Parse(message))
            .ToEither(exc => exc.Message)
            .Bind(TryGetMessageType)
            .Bind(messageType => DeserializeMessage(messageType, message));
    
    /// <summary>
    /// When "type" is absent, GetValue returns null and the ?. chain short-circuits to null, so the
    /// ?? supplies the Left.
    /// </summary>
    private static Either<string, string> TryGetMessageType(JObject jObject) =>
        jObject.GetValue("type")?.Value<string>().Optional().ToEither("Message type is empty or missing") ??
        Left<string, string>("Message type is empty or missing");

    private static Either<string, string> TryGetDuplexAction(JObject jObject) =>
        jObject.GetValue("action")?.Value<string>().Optional().ToEither("Duplex action is empty or missing") ??
        Left<string, string>("Duplex action is empty or missing");

    /// <summary>
    /// Type strings are matched exactly and case-sensitively. signIn builds an empty message
    /// without reading the payload. Each deserialized object converts implicitly to a Right.
    /// </summary>
    private static Either<string, InMessage> DeserializeMessage(string messageType, string message) =>
        messageType switch
        {
            "ready" =>
                JsonConvert.DeserializeObject<ReadyMessage>(message),
            "signIn" =>
                new SignInMessage(),
            "signUp" =>
                JsonConvert.DeserializeObject<SignUpMessage>(message),
            "personalize" =>
                JsonConvert.DeserializeObject<PersonalizeMessage>(message),
            "savePersonalization" =>
                JsonConvert.DeserializeObject<SavePersonalizationMessage>(message),
            "upgrade" =>
                JsonConvert.DeserializeObject<UpgradeMessage>(message),
            "logTreatment" =>
                JsonConvert.DeserializeObject<LogTreatment>(message),
            "tracking" =>
                JsonConvert.DeserializeObject<Tracking>(message),
            "finish" => JsonConvert.DeserializeObject<FinishMessage>(message), "duplexRequest" => TryParseDuplexMessage(message),
            _ =>
                Left($"Unknown incoming message type: {messageType}")
        };

    /// <summary>
    /// Example: {"type":"duplexRequest","action":"authorizedHttp"} passes because Enum.TryParse
    /// ignores case here. Action text that Enum.TryParse rejects gives "Invalid duplex action:
    /// ...", while a parsed member with no case below gives "Unknown duplex action: ...".
    /// </summary>
    private static Either<string, InMessage> TryParseDuplexMessage(string message)
    {
        var duplexActionEither = Try(() => JObject.Parse(message)).ToEither(e => e.Message).Bind(TryGetDuplexAction);

        return duplexActionEither.Bind(a => Enum.TryParse(a, true, out DuplexAction action) 
            ? DeserializeDuplexActionMessage(action, a, message) : Left(GetInvalidActionType(a)));
        string GetInvalidActionType(string actionName) => $"Invalid duplex action: {actionName}";
    }

    /// <summary>
    /// Deserialization is wrapped in Try, so a Data payload that cannot be read into RequestPayload
    /// becomes Left "Deserialization failed: ..." instead of an exception.
    /// </summary>
    private static Either<string, InMessage> DeserializeDuplexActionMessage(DuplexAction action, string actionName, string message) =>
        action switch
        {
            DuplexAction.AuthorizedHttp => Try<InMessage>(() => JsonConvert.DeserializeObject<AuthorizedHttpRequestMessage>(message))
                .ToEither()
                .MapLeft(ex => $"Deserialization failed: {ex.Message}"),
            _ => Left($"Unknown duplex action: {actionName}")
        };

    /// <summary>
    /// Every payload property is nullable, so a field missing from the JSON stays null rather than
    /// taking a default such as false.
    /// </summary>
    public class ReadyMessage : InMessage
    {
        public Version? Version { get; set; }
    }
    
    public class SignInMessage : InMessage;
    
    public class SignUpMessage : InMessage
    {
        public bool? SkipPersonalization { get; set; }
    }
    
    public class PersonalizeMessage : InMessage
    {
        public UserRole? Role { get; set; }
    }
    
    public class SavePersonalizationMessage : InMessage
    {
        public string? FieldKey { get; set; }
        public string? Value { get; set; }
    }
    
    public class UpgradeMessage : InMessage
    {
        public bool? FromPlansTable { get; set; }
    }
    
    public class LogTreatment : InMessage
    {
        public string? ExperimentName { get; set; }
    }
    
    public class Tracking : InMessage
    {
        public OnboardingTrackingEvent? OnboardingTrackingEvent { get; set; }
    }
    
    public class FinishMessage : InMessage
    {
        public NextFlowType? NextFlowType { get; set; }
        public string? TargetApp { get; set; }
        public bool? FromPlansTable { get; set; }   
    }
    
    /// <summary>
    /// Common shape of a duplex request: Id and Action come from the JSON, and Data holds the
    /// action-specific payload.
    /// </summary>
    public class DuplexRequestMessage<T> : InMessage
    {
        public string? Id { get; set; }
        public DuplexAction Action { get; set; }
        public T? Data { get; set; }
    }

    public class AuthorizedHttpRequestMessage : DuplexRequestMessage<RequestPayload>
    {
        /// <summary>
        /// Action is preset before Newtonsoft fills the properties, so it is AuthorizedHttp even
        /// when the JSON leaves it out.
        /// </summary>
        public AuthorizedHttpRequestMessage() => Action = DuplexAction.AuthorizedHttp;
    }
}
