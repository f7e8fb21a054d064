/*
 * Supplies F# function objects that format dates and turn string fields into JSON values for error
 * logging. The two sender closures hold field values until they are invoked. They then build a
 * JSON object from those values and hand it to the logger's felog client through SendError, under
 * a name obtained from officeaddin. A null string becomes JsonValue.Null throughout rather than an
 * empty string. The curried classes pass a first string to a two-argument function and wrap the
 * one-argument function that comes back.
 */
using System;
using System.Collections.Generic;
using Elvera.Json;
using Elvera.Tracking.Felog;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Tracking.Support
{
    static class LogConverters
    {
        /// <summary>
        /// The pattern gives a four-digit year, then a two-digit month and day joined by hyphens;
        /// the time of day is dropped.
        /// </summary>
        [Serializable]
        internal sealed class DateFormatter : FSharpFunc<DateTime, string>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal DateFormatter()
            {}

            public override string Invoke(DateTime x)
            {
                return x.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Lifts a DateTime-to-string mapping over an option: None stays None, and Some d becomes
        /// Some of the mapping applied to d.
        /// </summary>
        [Serializable]
        internal sealed class OptionalDateFormatter : FSharpFunc<FSharpOption<DateTime>, FSharpOption<string>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<DateTime, string> mapping;

            [System.Diagnostics.DebuggerNonUserCode]
            internal OptionalDateFormatter(FSharpFunc<DateTime, string> mapping)
            {
                this.mapping = mapping;
            }

            public override FSharpOption<string> Invoke(
                FSharpOption<DateTime> option)
            {
                // F# None is null at runtime, and OptionModule.Map returns None for it without
                // calling the mapping.
                return OptionModule.Map(mapping, option);
            }
        }

        [Serializable]
        internal sealed class ErrorReportSender : FSharpFunc<Unit, Unit>
        {
            public OfficeAddinFelog @this;

            public string errorLabel;

            public string additionalInfo;

            public string errorMessage;

            public string stackTrace;

            public override Unit Invoke(Unit unit)
            {
                // Invoke dereferences @this, so a null owner throws here before anything is sent.
                IFelogClient felog = @this.felog;

                // The string officeaddin returns for "error" becomes the first argument to
                // SendError.
                string error = @this.officeaddin("error");

                // The four pairs keep a fixed order: errorLabel, additionalInfo, errorMessage,
                // stackTrace. A null field still adds its key, with JsonValue.Null as the value.
                FSharpList<KeyValuePair<string, JsonValue>> arg00 =
                    FSharpList<KeyValuePair<string, JsonValue>>.Cons(
                      new KeyValuePair<string, JsonValue>("errorLabel",
                        object.ReferenceEquals(errorLabel, null) ?
                          JsonValue.Null :
                            JsonValue.NewString(errorLabel)),
                      FSharpList<KeyValuePair<string, JsonValue>>.Cons(
                        new KeyValuePair<string, JsonValue>("additionalInfo",
                          object.ReferenceEquals(additionalInfo, null) ?
                            JsonValue.Null :
                              JsonValue.NewString(additionalInfo)),
                        FSharpList<KeyValuePair<string, JsonValue>>.Cons(
                          new KeyValuePair<string, JsonValue>(
                            "errorMessage", object.ReferenceEquals(
                              errorMessage, null) ? JsonValue.Null :
                                JsonValue.NewString(errorMessage)),
                          FSharpList<KeyValuePair<string, JsonValue>>.Cons(
                            new KeyValuePair<string, JsonValue>("stackTrace",
                              object.ReferenceEquals(stackTrace, null) ?
                                JsonValue.Null :
                                  JsonValue.NewString(stackTrace)),
                            FSharpList<KeyValuePair<string, JsonValue>>.Empty))));

                felog.SendError(error, JsonObject.ofPairs(arg00));

                // null is the runtime form of F# unit, so returning it ends the call with no
                // value.
                return null;
            }
        }

        /// <summary>
        /// Keeps the key and converts the value: ("a", "b") maps to ("a", JSON string "b"), and
        /// ("a", null) maps to ("a", JsonValue.Null).
        /// </summary>
        [Serializable]
        internal sealed class StringPairToJsonPair : FSharpFunc<KeyValuePair<string, string>,
          KeyValuePair<string, JsonValue>>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal StringPairToJsonPair()
            {}

            public override KeyValuePair<string, JsonValue> Invoke(KeyValuePair
              <string, string> kv)
            {
                return new KeyValuePair<string,
                  JsonValue>(kv.Key, object.ReferenceEquals(kv.Value, null) ?
                    JsonValue.Null : JsonValue.NewString(kv.Value));
            }
        }

        /// <summary>
        /// Works like ErrorReportSender: the fields are captured first and read only when Invoke
        /// runs.
        /// </summary>
        [Serializable]
        internal sealed class NoDocOpenedSender : FSharpFunc<Unit, Unit>
        {
            public OfficeAddinFelog @this;

            /// <summary>
            /// An absent option (null, F# None) leaves the userId entry as None, while Some null
            /// still adds the key with a JSON null.
            /// </summary>
            public FSharpOption<string> userId;

            public string osVersion;

            public string applicationName;

            public string officeVersion;

            public string message;

            public override Unit Invoke(Unit unit)
            {
                IFelogClient felog = @this.felog;

                string noDocOpened = @this.officeaddin("nodocopened");
                
                // The JSON keys differ from the field names: applicationName is sent as
                // hostAppName, officeVersion as hostAppVersion, and message as logMessage. Only
                // the userId entry can be None; the other four are always Some.
                FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>>
                  arg00 =
                  FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>>.Cons
                  (
                    object.ReferenceEquals(userId, null) ? null :
                      FSharpOption<KeyValuePair<string, JsonValue>>.Some(
                        new KeyValuePair<string, JsonValue>("userId",
                          object.ReferenceEquals(userId.Value, null) ?
                            JsonValue.Null : JsonValue.NewString(userId.Value))),
                    FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>>.Cons
                    (FSharpOption<KeyValuePair<string, JsonValue>>.Some(
                      new KeyValuePair<string, JsonValue>("osVersion",
                        object.ReferenceEquals(osVersion, null) ?
                          JsonValue.Null : JsonValue.NewString(osVersion))),
                    FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>>.Cons
                    (FSharpOption<KeyValuePair<string, JsonValue>>.Some(
                      new KeyValuePair<string, JsonValue>("hostAppName",
                        object.ReferenceEquals(applicationName, null) ?
                          JsonValue.Null :
                            JsonValue.NewString(applicationName))),
                    FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>>.Cons
                    (FSharpOption<KeyValuePair<string, JsonValue>>.Some(
                      new KeyValuePair<string, JsonValue>("hostAppVersion",
                        object.ReferenceEquals(officeVersion, null) ?
                          JsonValue.Null : JsonValue.NewString(officeVersion))),
                    FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>>.Cons
                    (FSharpOption<KeyValuePair<string, JsonValue>>.Some(
                      new KeyValuePair<string, JsonValue>("logMessage",
                        object.ReferenceEquals(message, null) ?
                          JsonValue.Null : JsonValue.NewString(message))),
                    FSharpList<FSharpOption<KeyValuePair<string,
                      JsonValue>>>.Empty)))));

                // ofOptPairs is called here instead of ofPairs because each list element is an
                // option.
                felog.SendError(noDocOpened, JsonObject.ofOptPairs(arg00));

                return null;
            }
        }

        /// <summary>
        /// Passes each call straight to the wrapped function and returns its result unchanged.
        /// </summary>
        [Serializable]
        internal sealed class ForwardingStringFunction : FSharpFunc<string, string>
        {
            /// <summary>
            /// A null value here makes the first Invoke throw a NullReferenceException.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> InnerFunction;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ForwardingStringFunction(FSharpFunc<string, string> innerFunction)
            {
                this.InnerFunction = innerFunction;
            }

            public override string Invoke(string input)
            {
                return InnerFunction.Invoke(input);
            }
        }

        /// <summary>
        /// Partial application: Invoke("a") calls the outer function with "a" and wraps the
        /// function it returns, so a later Invoke("b") on the wrapper gives the outer function's
        /// result for "a" then "b".
        /// </summary>
        [Serializable]
        internal sealed class CurriedStringApplier : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> OuterFunction;

            [System.Diagnostics.DebuggerNonUserCode]
            internal CurriedStringApplier(FSharpFunc<string, FSharpFunc<string, string>> outerFunction)
            {
                this.OuterFunction = outerFunction;
            }

            public override FSharpFunc<string, string> Invoke(string input)
            {
                // The outer function runs as soon as the first argument arrives, not when the
                // second one does, so any work it does on "a" happens at this call.
                FSharpFunc<string, string> innerFunction = OuterFunction.Invoke(input);

                return new ForwardingStringFunction(innerFunction);
            }
        }
        
        /// <summary>
        /// Same pass-through behaviour as ForwardingStringFunction; CurriedStringComposer creates
        /// it.
        /// </summary>
        [Serializable]
        internal sealed class DelegatingStringFunction : FSharpFunc<string, string>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> InnerFunction;

            [System.Diagnostics.DebuggerNonUserCode]
            internal DelegatingStringFunction(FSharpFunc<string, string> innerFunction)
            {
                this.InnerFunction = innerFunction;
            }

            public override string Invoke(string input)
            {
                return InnerFunction.Invoke(input);
            }
        }

        /// <summary>
        /// Has the same shape as CurriedStringApplier but wraps the result in
        /// DelegatingStringFunction, so both give the same results for the same outer function and
        /// inputs.
        /// </summary>
        [Serializable]
        internal sealed class CurriedStringComposer : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> OuterFunction;

            [System.Diagnostics.DebuggerNonUserCode]
            internal CurriedStringComposer(FSharpFunc<string, FSharpFunc<string, string>> outerFunction)
            {
                this.OuterFunction = outerFunction;
            }

            public override FSharpFunc<string, string> Invoke(string input)
            {
                FSharpFunc<string, string> innerFunction = OuterFunction.Invoke(input);

                return new DelegatingStringFunction(innerFunction);
            }
        }

    }
}
