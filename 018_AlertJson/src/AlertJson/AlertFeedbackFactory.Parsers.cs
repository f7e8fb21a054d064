using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Elvera.Api.Data;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Core;
using SpellcheckingSession = Elvera.Api.SpellcheckingApi.SpellcheckingSession;

namespace AlertJson
{
    internal static partial class AlertFeedbackFactory
    {
        [Serializable]
        internal sealed class FormatApplier<TMessage> : FSharpFunc<PrintfFormat<FSharpFunc<JsonError, TMessage>, Unit, string, string>, FSharpFunc<JsonError, TMessage>>
        {
            public override FSharpFunc<JsonError, TMessage> Invoke(PrintfFormat<FSharpFunc<JsonError, TMessage>, Unit, string, string> format)
            {
                return PrintfModule.PrintFormatToStringThen(format);
            }
        }

        /// <summary>Reads a message that belongs to no call; one that cannot be read is logged with the format and dropped.</summary>
        [Serializable]
        internal sealed class UnboundMessageParser<T, TMessage> : FSharpFunc<PrintfFormat<FSharpFunc<JsonError, TMessage>, Unit, string, string>, FSharpFunc<JsonValue, IObservable<T>>>
        {
            public JsonReader<T> jsonReader;
            public SpellcheckingSession session;

            internal UnboundMessageParser(JsonReader<T> jsonReader, SpellcheckingSession session)
            {
                this.jsonReader = jsonReader;
                this.session = session;
            }

            public override FSharpFunc<JsonValue, IObservable<T>> Invoke(PrintfFormat<FSharpFunc<JsonError, TMessage>, Unit, string, string> errorMessage)
            {
                JsonReader<T> reader = this.jsonReader;
                SpellcheckingSession s = this.session;
                return FSharpFunc<JsonValue, IObservable<T>>.FromConverter(json =>
                {
                    FSharpOption<T> value = ToOption(LogResultError<T, TMessage>(s, errorMessage, reader.Item.Invoke(json)));
                    return value == null ? Observable.Empty<T>() : Observable.Return(value.Value);
                });
            }
        }

        /// <summary>Reads the message when its action is the one given.</summary>
        [Serializable]
        internal sealed class ActionParser<T> : FSharpFunc<string, FSharpOption<T>>
        {
            public SpellcheckingSession session;
            public string actionName;
            public JsonReader<T> jsonReader;
            public JsonValue json;

            internal ActionParser(SpellcheckingSession session, string actionName, JsonReader<T> jsonReader, JsonValue json)
            {
                this.session = session;
                this.actionName = actionName;
                this.jsonReader = jsonReader;
                this.json = json;
            }

            public override FSharpOption<T> Invoke(string action)
            {
                if (!Elvera.Batteries.StringEx.CompareIgnoreCase(action, this.actionName))
                    return null;
                Result<T, JsonError> read = this.jsonReader.Item.Invoke(this.json);
                if (read is Result<T, JsonError>.Error failed)
                {
                    LogParseFailure(this.session, this.actionName, failed.Item);
                    return null;
                }
                return FSharpOption<T>.Some(((Result<T, JsonError>.Ok)read).Item);
            }
        }

        [Serializable]
        internal sealed class ParseErrorLogger<T> : FSharpFunc<Result<T, JsonError>, Result<T, JsonError>>
        {
            public string actionName;
            public SpellcheckingSession session;

            internal ParseErrorLogger(string actionName, SpellcheckingSession session)
            {
                this.actionName = actionName;
                this.session = session;
            }

            public override Result<T, JsonError> Invoke(Result<T, JsonError> result)
            {
                if (result is Result<T, JsonError>.Error failed)
                    LogParseFailure(this.session, this.actionName, failed.Item);
                return result;
            }
        }

        [Serializable]
        internal sealed class LoggingReader<T> : FSharpFunc<JsonValue, Result<T, JsonError>>
        {
            public JsonReader<T> jsonReader;
            public FSharpFunc<Result<T, JsonError>, Result<T, JsonError>> logError;

            internal LoggingReader(JsonReader<T> jsonReader, FSharpFunc<Result<T, JsonError>, Result<T, JsonError>> logError)
            {
                this.jsonReader = jsonReader;
                this.logError = logError;
            }

            public override Result<T, JsonError> Invoke(JsonValue json)
            {
                return this.logError.Invoke(this.jsonReader.Item.Invoke(json));
            }
        }

        [Serializable]
        internal sealed class ResultToOptionFn<T> : FSharpFunc<JsonValue, FSharpOption<T>>
        {
            public FSharpFunc<JsonValue, Result<T, JsonError>> parse;

            internal ResultToOptionFn(FSharpFunc<JsonValue, Result<T, JsonError>> parse)
            {
                this.parse = parse;
            }

            public override FSharpOption<T> Invoke(JsonValue json)
            {
                return ToOption(this.parse.Invoke(json));
            }
        }

        internal static IObservable<T> ToOptionObservable<T>(FSharpOption<T> value)
        {
            return value == null ? Observable.Empty<T>() : Observable.Return(value.Value);
        }

        /// <summary>
        /// A "submit_ot" of a revision: its changes ("ops", each an "insert" or a "delete" of a text at "pos")
        /// and, when the session has one, the document's genre.
        /// </summary>
        internal static JsonValue SubmitOtRequest(int revision, Microsoft.FSharp.Collections.FSharpList<CapiTextTransformAction> actions, FSharpOption<Genre> genre)
        {
            JsonValue[] ops = actions.Select(action =>
            {
                CapiTextTransformAction.Insert insert = action as CapiTextTransformAction.Insert;
                string text = insert != null ? insert._text : ((CapiTextTransformAction.Delete)action)._text;
                int position = insert != null ? insert._position : ((CapiTextTransformAction.Delete)action)._position;
                return JsonValue.ofPairs(new[]
                {
                    new System.Collections.Generic.KeyValuePair<string, JsonValue>(insert != null ? "insert" : "delete", ToNullableJsonString(text)),
                    new System.Collections.Generic.KeyValuePair<string, JsonValue>("pos", JsonValue.NewInteger(position))
                });
            }).ToArray();
            FSharpOption<string> genreId = Microsoft.FSharp.Core.OptionModule.Bind(new GenreIdSelector(), genre);
            return JsonValue.ofOptPairs(new[]
            {
                FSharpOption<System.Collections.Generic.KeyValuePair<string, JsonValue>>.Some(new System.Collections.Generic.KeyValuePair<string, JsonValue>("action", ToNullableJsonString("submit_ot"))),
                FSharpOption<System.Collections.Generic.KeyValuePair<string, JsonValue>>.Some(new System.Collections.Generic.KeyValuePair<string, JsonValue>("rev", JsonValue.NewInteger(revision))),
                FSharpOption<System.Collections.Generic.KeyValuePair<string, JsonValue>>.Some(new System.Collections.Generic.KeyValuePair<string, JsonValue>("ops", JsonValue.NewArray(Microsoft.FSharp.Collections.ListModule.OfArray(ops)))),
                genreId == null ? null : FSharpOption<System.Collections.Generic.KeyValuePair<string, JsonValue>>.Some(new System.Collections.Generic.KeyValuePair<string, JsonValue>("genre", ToNullableJsonString(genreId.Value)))
            });
        }

        /// <summary>When the last revision is finished, ends the listening and gives its "finished".</summary>
        [Serializable]
        internal sealed class DisposeOnFinished
        {
            public IDisposable sub;

            internal DisposeOnFinished(IDisposable sub)
            {
                this.sub = sub;
            }

            internal Finished Invoke(Task<Finished>[] finished)
            {
                this.sub.Dispose();
                return finished[finished.Length - 1].Result;
            }
        }
    }
}
