/*
 * Builds F# closure objects that route alert feedback and synonym lookups to a spellchecking
 * session. Two curried chains each take an alert, a feedback type, an F# list of extra JSON
 * parameters and a response parser, one argument per stage. In each chain a binder hands the
 * session and the alert to a factory function, and the applier stages retype the extra-parameter
 * argument from a sequence to an F# list so the whole chain has one list-typed signature. The
 * submitter classes take the last three arguments in a single call and forward them to the
 * session's submitAlertFeedback. A delayed async builds a synonyms request from the session's
 * revision and a token start, and further closures complete an async step with a value they
 * already hold.
 */
using System.Diagnostics;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;
using System.Globalization;


namespace AlertJson
{
  internal static partial class AlertFeedbackFactory
  {
    /// <summary>
    /// Feedback-type stage of the logged chain. SessionAlertBinder creates it around the function
    /// returned by CreateAlertAckLoggedFunc, whose next argument is a sequence of pairs. This stage
    /// exposes a next stage that takes an F# list instead.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FeedbackTypeApplier : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>>
    {
      /// <summary>
      /// The sequence-typed chain being adapted. Invoke only reads it and never replaces it, so one
      /// instance can be applied to any number of feedback types.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> InnerFunc;

      /// <summary>
      /// Stores innerFunc as given. A null would only surface as a NullReferenceException when
      /// Invoke calls it.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal FeedbackTypeApplier(global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> innerFunc) : base()
      {
        this.InnerFunc = innerFunc;
      }

      /// <summary>
      /// Gets its result in two steps: it applies the stored chain to the feedback type, then wraps
      /// the partly applied remainder in ExtraParamsListAckWrapper, so the caller's next argument
      /// is typed as an F# list.
      /// </summary>
      public override global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>> Invoke(string feedbackType)
      {
        // The remainder still awaits the extra parameters and then the parser.
        global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>> next = this.InnerFunc.Invoke(feedbackType);
        return new global::AlertJson.AlertFeedbackFactory.ExtraParamsListAckWrapper(next);
      }

    }

    [global::System.Serializable]
    internal sealed class SessionAlertBinder : global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Api.Data.Alert, global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>>>
    {
      /// <summary>
      /// Session passed, together with each alert, to CreateAlertAckLoggedFunc.
      /// </summary>
      public global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

      /// <summary>
      /// Each call builds a new chain for the given alert, so chains made for different alerts
      /// share only the session.
      /// </summary>
      public override global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> Invoke(global::Elvera.Api.Data.Alert alert)
      {
        global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> next = global::AlertJson.AlertFeedbackFactory.CreateAlertAckLoggedFunc(this.@this, alert);
        // The wrapper hides the factory's sequence-typed signature, so callers of this binder only
        // ever see the list-typed stages.
        return new global::AlertJson.AlertFeedbackFactory.FeedbackTypeApplier(next);
      }

    }

    /// <summary>
    /// Three-argument closure over a session and an alert that forwards a feedback submission.
    /// Deriving from the OptimizedClosures base lets F# callers pass feedbackType, extraParams and
    /// the parser in one Invoke. Applying fewer arguments goes through the base class, which builds
    /// partial-application closures that end up calling this Invoke.
    /// </summary>
    [global::System.Serializable]
    internal sealed class AlertFeedbackSubmitter : global::Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<string, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>
    {
            /// <summary>
            /// Stores both values as given, without checking either for null.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertFeedbackSubmitter(global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, global::Elvera.Api.Data.Alert alert)
            {
                this.@this = @this;
                this.alert = alert;
            }

      /// <summary>
      /// Session whose submitAlertFeedback receives every call.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

      /// <summary>
      /// Alert reported by every call on this instance.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Api.Data.Alert alert;

      /// <summary>
      /// Binds submitAlertFeedback's type arguments to FeedbackAlertAck and JsonError to match the
      /// parser's Result type, so the async yields an optional acknowledgement.
      /// </summary>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>> Invoke(string feedbackType, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>> extraParams, global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>> parseResponseAckFn)
      {
        // The alert comes from the captured field, not from the arguments, so repeated calls with
        // different feedback types all concern the same alert.
        return this.@this.submitAlertFeedback<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>(this.alert, feedbackType, extraParams, parseResponseAckFn);
      }

    }

    /// <summary>
    /// Last stage of the list-typed chain. It holds a function that is waiting only for the
    /// response parser, and it passes that parser straight on.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ParseResponseAckWrapper : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>
    {
      /// <summary>
      /// Remainder of the chain once the feedback type and extra parameters have been applied.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>> InnerFunc;

      /// <summary>
      /// Stores innerFunc as given. ExtraParamsApplier is the only creator of this stage shown
      /// here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ParseResponseAckWrapper(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>> innerFunc) : base()
      {
        this.InnerFunc = innerFunc;
      }

      /// <summary>
      /// Returns the inner function's async unchanged, so its result and its failures reach the
      /// caller as they are.
      /// </summary>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>> Invoke(global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>> parseResponseAckFn)
      {
        return this.InnerFunc.Invoke(parseResponseAckFn);
      }

    }

    /// <summary>
    /// Middle stage of the timed chain. It accepts the extra parameters as an F# list and feeds
    /// them to a stage typed for any sequence of key/value pairs.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ExtraParamsApplier : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>
    {
      /// <summary>
      /// Stage that FeedbackTypeListApplier produced by applying the feedback type.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>> InnerFunc;

      /// <summary>
      /// Stores innerFunc as given. FeedbackTypeListApplier creates this stage with the partly
      /// applied timed function.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ExtraParamsApplier(global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>> innerFunc) : base()
      {
        this.InnerFunc = innerFunc;
      }

      /// <summary>
      /// FSharpList implements IEnumerable, so extraParams reaches InnerFunc through a reference
      /// conversion with no copy, and an empty list arrives as an empty sequence.
      /// </summary>
      public override global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>> Invoke(global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>> extraParams)
      {
        global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>> next = this.InnerFunc.Invoke(extraParams);
        // What is left needs only the parser, which ParseResponseAckWrapper forwards.
        return new global::AlertJson.AlertFeedbackFactory.ParseResponseAckWrapper(next);
      }

    }

    /// <summary>
    /// Feedback-type stage of the timed chain. SessionAlertFeedbackBinder creates it around
    /// CreateAlertAckTimedFunc's result, and it hands the remainder to ExtraParamsApplier.
    /// </summary>
    [global::System.Serializable]
    internal sealed class FeedbackTypeListApplier : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>>
    {
      /// <summary>
      /// The sequence-typed timed function, already bound to a session and an alert.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> InnerFunc;

      /// <summary>
      /// Stores innerFunc as given. Invoke does not check it before use.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal FeedbackTypeListApplier(global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> innerFunc) : base()
      {
        this.InnerFunc = innerFunc;
      }

      /// <summary>
      /// The order of application is fixed: the feedback type is applied here, the list in
      /// ExtraParamsApplier, then the parser in ParseResponseAckWrapper.
      /// </summary>
      public override global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>> Invoke(string feedbackType)
      {
        global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>> next = this.InnerFunc.Invoke(feedbackType);
        return new global::AlertJson.AlertFeedbackFactory.ExtraParamsApplier(next);
      }

    }

    [global::System.Serializable]
    internal sealed class SessionAlertFeedbackBinder : global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Api.Data.Alert, global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>>>
    {
      /// <summary>
      /// Session given to CreateAlertAckTimedFunc with each alert.
      /// </summary>
      public global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

      public override global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Collections.FSharpList<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> Invoke(global::Elvera.Api.Data.Alert alert)
      {
        // A new timed function is built for every alert, and nothing here keeps it between calls.
        global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>>> next = global::AlertJson.AlertFeedbackFactory.CreateAlertAckTimedFunc(this.@this, alert);
        return new global::AlertJson.AlertFeedbackFactory.FeedbackTypeListApplier(next);
      }

    }

    /// <summary>
    /// Forwards exactly as AlertFeedbackSubmitter does: a three-argument closure over a session and
    /// an alert that calls submitAlertFeedback with the captured alert. The two classes are
    /// separate, so a change made to one does not reach the other.
    /// </summary>
    [global::System.Serializable]
    internal sealed class AlertFeedbackSubmitterWrapper : global::Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<string, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>>>
    {
            /// <summary>
            /// Captures the session and alert as given, without checks.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertFeedbackSubmitterWrapper(global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, global::Elvera.Api.Data.Alert alert)
            {
                this.@this = @this;
                this.alert = alert;
            }

      /// <summary>
      /// Session that receives the forwarded submission.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

      /// <summary>
      /// Alert sent with every submission from this instance.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Api.Data.Alert alert;

      /// <summary>
      /// Takes all three remaining arguments at once, so no intermediate closures are created on
      /// this path.
      /// </summary>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.FSharpOption<global::Elvera.Api.Data.FeedbackAlertAck>> Invoke(string feedbackType, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, global::Elvera.Json.JsonValue>> extraParams, global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Json.JsonValue, global::Elvera.Batteries.Errors.Result<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>> parseResponseAckFn)
      {
        // Same type arguments as AlertFeedbackSubmitter, which keeps the parser's Result type and
        // the returned acknowledgement type in step.
        return this.@this.submitAlertFeedback<global::Elvera.Api.Data.FeedbackAlertAck, global::Elvera.Json.JsonError>(this.alert, feedbackType, extraParams, parseResponseAckFn);
      }

    }

    /// <summary>
    /// Body of a delayed async that sends a synonyms request for one token position.
    /// SynonymsRequestStarter wraps it in Delay, so the session values it reads are taken when the
    /// async runs, not when the closure is built.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SynonymsRequestAsync : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Json.JsonValue, global::System.Tuple<global::System.Tuple<string, global::Elvera.Json.JsonValue>[], global::Elvera.Json.JsonValue>>>>
    {
            /// <summary>
            /// Captures the session, the token start and the session state for use when the async
            /// body runs.
            /// </summary>
            [DebuggerNonUserCode]
            internal SynonymsRequestAsync(global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, int tokenStart, global::Elvera.Api.Interfaces.CapiSessionState session)
            {
                this.@this = @this;
                this.tokenStart = tokenStart;
                this.session = session;
            }

      /// <summary>
      /// Session whose revision counter and client are read on every run.
      /// </summary>
      public global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

      /// <summary>
      /// Token offset, sent as the begin parameter in invariant-culture decimal text.
      /// </summary>
      public int tokenStart;

      public global::Elvera.Api.Interfaces.CapiSessionState session;

      /// <summary>
      /// Builds three key/value pairs and calls the client once. For example, with
      /// revisionCounter.contents at 5 and tokenStart at 12, the pairs are action = "synonyms", rev
      /// = "4" and begin = "12", all sent as JSON strings rather than JSON numbers.
      /// </summary>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Json.JsonValue, global::System.Tuple<global::System.Tuple<string, global::Elvera.Json.JsonValue>[], global::Elvera.Json.JsonValue>>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
      {
        // The counter is read through its contents field on each run, so a change to it between
        // creation and execution changes the value sent. When contents is 0, the rev sent is "-1".
        int revision = this.@this.revisionCounter.contents - 1;
        // The client is also read from the session at run time.
        global::Elvera.Api.Interfaces.ICapiClient client = this.@this.commonApi;
        // Holds the request pairs until they are turned into one JSON value for the call.
        FSharpList<global::System.Collections.Generic.KeyValuePair<string, JsonValue>> parameters;
        JsonValue actionValue;
        // A string literal is never null, so this test always takes the else branch and action
        // becomes the JSON string.
        if (object.ReferenceEquals("synonyms", null))
        {
          actionValue = JsonValue.Null;
        }
        else
        {
          actionValue = JsonValue.NewString("synonyms");
        }

        // The pair key is action.
        global::System.Collections.Generic.KeyValuePair<string, JsonValue> actionPair = new global::System.Collections.Generic.KeyValuePair<string, JsonValue>("action", actionValue);
        // Invariant culture keeps the text independent of the thread's culture. For example, a
        // negative revision keeps the ASCII minus sign, whatever culture the thread uses.
        string revisionText = revision.ToString(CultureInfo.InvariantCulture);
        JsonValue revisionValue;
        // int.ToString never returns null, so only the string branch is reached.
        if (object.ReferenceEquals(revisionText, null))
        {
          revisionValue = JsonValue.Null;
        }
        else
        {
          revisionValue = JsonValue.NewString(revisionText);
        }

        // The revision goes under the key rev.
        global::System.Collections.Generic.KeyValuePair<string, JsonValue> revisionPair = new global::System.Collections.Generic.KeyValuePair<string, JsonValue>("rev", revisionValue);
        // The token start is formatted the same way as the revision, so both are digits with an
        // optional leading minus.
        string beginText = this.tokenStart.ToString(CultureInfo.InvariantCulture);
        JsonValue beginValue;
        // As with the revision, the formatted text is never null, so begin is always a JSON
        // string.
        if (object.ReferenceEquals(beginText, null))
        {
          beginValue = JsonValue.Null;
        }
        else
        {
          beginValue = JsonValue.NewString(beginText);
        }

        // Consing from the tail inward gives the list order action, rev, begin, and
        // JsonValue.ofPairs receives the pairs in that order.
        parameters = FSharpList<global::System.Collections.Generic.KeyValuePair<string, JsonValue>>.Cons(actionPair, FSharpList<global::System.Collections.Generic.KeyValuePair<string, JsonValue>>.Cons(revisionPair, FSharpList<global::System.Collections.Generic.KeyValuePair<string, JsonValue>>.Cons(new global::System.Collections.Generic.KeyValuePair<string, JsonValue>("begin", beginValue), FSharpList<global::System.Collections.Generic.KeyValuePair<string, JsonValue>>.Empty)));
        // The call's Result holds either the response JSON or a tuple of an array of name/value
        // pairs and a JSON value. This closure returns it without inspecting either case.
        return client.Call(JsonValue.ofPairs(parameters));
      }

    }

    /// <summary>
    /// Takes the session state and returns a synonyms request as a cold async.
    /// DefaultAsyncBuilder.Delay keeps a new SynonymsRequestAsync and runs its body each time the
    /// async is started, so starting it twice sends two requests, each with the revision current at
    /// that moment.
    /// </summary>
    [global::System.Serializable]
    internal sealed class SynonymsRequestStarter : global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Api.Interfaces.CapiSessionState, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Json.JsonValue, global::System.Tuple<global::System.Tuple<string, global::Elvera.Json.JsonValue>[], global::Elvera.Json.JsonValue>>>>
    {
            /// <summary>
            /// Captures the session and token start. The session state arrives later, as the
            /// argument to Invoke.
            /// </summary>
            [DebuggerNonUserCode]
            internal SynonymsRequestStarter(global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, int tokenStart)
            {
                this.@this = @this;
                this.tokenStart = tokenStart;
            }

      /// <summary>
      /// Session handed on to each SynonymsRequestAsync.
      /// </summary>
      public global::Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

      /// <summary>
      /// Token offset copied into each body closure.
      /// </summary>
      public int tokenStart;

      /// <summary>
      /// Each call makes a new body closure, so two calls give independent asyncs even for the same
      /// session state.
      /// </summary>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Json.JsonValue, global::System.Tuple<global::System.Tuple<string, global::Elvera.Json.JsonValue>[], global::Elvera.Json.JsonValue>>> Invoke(global::Elvera.Api.Interfaces.CapiSessionState session)
      {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<global::Elvera.Batteries.Errors.Result<global::Elvera.Json.JsonValue, global::System.Tuple<global::System.Tuple<string, global::Elvera.Json.JsonValue>[], global::Elvera.Json.JsonValue>>>(new global::AlertJson.AlertFeedbackFactory.SynonymsRequestAsync(this.@this, this.tokenStart, session));
      }

    }

    /// <summary>
    /// Async step that completes at once with a stored EnhancementResult by handing it to the
    /// activation's success continuation, the same effect as a return inside an async block.
    /// </summary>
    [global::System.Serializable]
    internal sealed class EnhancementResultSuccess : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Api.Data.EnhancementResult>, global::Microsoft.FSharp.Control.AsyncReturn>
    {
      /// <summary>
      /// Result delivered when the step runs. It is fixed at construction and never changes.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Api.Data.EnhancementResult value;

      /// <summary>
      /// Stores the result as given. A null value is passed on to OnSuccess as it is.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal EnhancementResultSuccess(global::Elvera.Api.Data.EnhancementResult value) : base()
      {
        this.value = value;
      }

      /// <summary>
      /// The activation is supplied when the async runs, and this step does nothing beyond passing
      /// the stored value to OnSuccess.
      /// </summary>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Api.Data.EnhancementResult> ctxt)
      {
        return ctxt.OnSuccess(this.value);
      }

    }

    /// <summary>
    /// Behaves the same as EnhancementResultSuccess but keeps the value in a field named x, so
    /// either class gives the same completion for the same value.
    /// </summary>
    [global::System.Serializable]
    internal sealed class EnhancementResultSuccessAlt : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Api.Data.EnhancementResult>, global::Microsoft.FSharp.Control.AsyncReturn>
    {
      /// <summary>
      /// Value passed to OnSuccess on every run.
      /// </summary>
      public global::Elvera.Api.Data.EnhancementResult x;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal EnhancementResultSuccessAlt(global::Elvera.Api.Data.EnhancementResult x) : base()
      {
        this.x = x;
      }

      /// <summary>
      /// The continuation receives x unchanged, so running the step more than once delivers the
      /// same value each time.
      /// </summary>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Api.Data.EnhancementResult> ctxt)
      {
        return ctxt.OnSuccess(this.x);
      }

    }

    [global::System.Serializable]
    internal sealed partial class ResultToEnhancementAsync : global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Json.JsonValue, global::System.Tuple<global::System.Tuple<string, global::Elvera.Json.JsonValue>[], global::Elvera.Json.JsonValue>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Api.Data.EnhancementResult>>
    {
      /// <summary>
      /// Maps the Result of a synonyms call to an async EnhancementResult, as its FSharpFunc
      /// signature states. This constructor assigns no fields.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ResultToEnhancementAsync() : base()
      {
      }
    }

  }
}
