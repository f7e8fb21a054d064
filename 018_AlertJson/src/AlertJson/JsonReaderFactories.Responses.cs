/*
 * Builds the JSON readers for several response types out of F# function objects. Most classes are
 * single steps in a readJson.Bind chain: one step reads a field, then hands the value to the next
 * closure, which keeps it in a field until the last step calls readJson.Return to build the
 * record. The tuple factories gather several field values into a tuple, and a matching reader
 * takes that tuple apart to build a record. The error-function classes are readers that ignore
 * their JSON input and return a stored JsonError. The string parsers turn exact, case-sensitive
 * names into union cases and give None for any other name.
 */
using System;
using Elvera.Api.Data;
using Elvera.Batteries.Errors;
using static Elvera.Batteries.Union;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AlertJson
{
    internal static partial class JsonReaderFactories
    {
        internal sealed partial class EmotionListBuilder : FSharpFunc<FSharpOption<string>, JsonReader<Emotions>>
        {
            /// <summary>
            /// Keeps the emotion list and the brandTonesEnabled option from the two earlier steps,
            /// so the last step can build Emotions once institutionLogo has been read.
            /// </summary>
            internal EmotionListBuilder(FSharpList<Emotion> _arg4, FSharpOption<bool> _arg8)
            {
                this._arg4 = _arg4;
                this._arg8 = _arg8;
            }

            public override JsonReader<Emotions> Invoke(FSharpOption<string> institutionLogo)
            {
                // Last link of the Emotions chain. Argument order matters: list, then
                // brandTonesEnabled, then institutionLogo. Return wraps the value without reading
                // more JSON.
                return AutoOpens.readJson.Return<Emotions>(new Emotions(_arg4, _arg8, institutionLogo));
            }
        }

        [Serializable]
        internal sealed class BrandTonesEmotionsReader : FSharpFunc<FSharpOption<bool>, JsonReader<Emotions>>
        {
            /// <summary>
            /// The list passed in by EmotionsReader, held until EmotionListBuilder is created.
            /// </summary>
            public FSharpList<Emotion> emotions;

            internal BrandTonesEmotionsReader(FSharpList<Emotion> emotions)
            {
                this.emotions = emotions;
            }

            public override JsonReader<Emotions> Invoke(FSharpOption<bool> brandTonesEnabled)
            {
                // Second step: reads institutionLogo through optOptionField as an option of
                // string. Bind feeds the result into a new EmotionListBuilder that carries both
                // earlier values forward. If the field read fails, the builder is not reached.
                return AutoOpens.readJson.Bind<FSharpOption<string>, Emotions>(
                    JsonR.optOptionField<string>("institutionLogo", JsonR.@string),
                    new EmotionListBuilder(emotions, brandTonesEnabled));
            }
        }

        [Serializable]
        internal sealed class EmotionsReader : FSharpFunc<FSharpList<Emotion>, JsonReader<Emotions>>
        {
            internal EmotionsReader()
            {
            }

            public override JsonReader<Emotions> Invoke(FSharpList<Emotion> emotions)
            {
                // First step after the emotion list has been parsed. It reads brandTonesEnabled as
                // an option of bool, then continues through BrandTonesEmotionsReader with the list
                // captured, so fields are read in the order brandTonesEnabled, then
                // institutionLogo.
                return AutoOpens.readJson.Bind<FSharpOption<bool>, Emotions>(
                    JsonR.optOptionField<bool>("brandTonesEnabled", JsonR.@bool),
                    new BrandTonesEmotionsReader(emotions));
            }
        }

        [Serializable]
        internal sealed class AlertRemovedHintFromJson : FSharpFunc<JsonValue, Result<AlertRemovedHint, JsonError>>
        {
            internal AlertRemovedHintFromJson()
            {
            }

            public override Result<AlertRemovedHint, JsonError> Invoke(JsonValue json)
            {
                // Reads the JSON value as a string first. A value that is not a string ends here
                // with the string reader's own error.
                Result<string, JsonError> parsed = JsonR.@string.Item.Invoke(json);
                var failed = parsed as Result<string, JsonError>.Error;
                if (failed != null)
                {
                    // Builds a new Error of the AlertRemovedHint result type from the same
                    // JsonError, because the string result's type cannot be returned as it is.
                    return Result<AlertRemovedHint, JsonError>.NewError(failed.Item);
                }
                var ok = (Result<string, JsonError>.Ok)parsed;
                // Only a successful string gets this far. ParseAlertRemovedHint picks a reader
                // from that string, and the reader is then run on the same JsonValue, not on the
                // string.
                JsonReader<AlertRemovedHint> reader = ParseAlertRemovedHint(ok.Item);
                return reader.Item.Invoke(json);
            }
        }

        [Serializable]
        internal sealed class OkHintResult : FSharpFunc<JsonValue, Result<AlertRemovedHint, JsonError>>
        {
            /// <summary>
            /// Fixed hint returned by every call, whatever JSON is passed in.
            /// </summary>
            public AlertRemovedHint Hint;

            internal OkHintResult(AlertRemovedHint hint)
            {
                Hint = hint;
            }

            /// <summary>
            /// Ignores its JSON argument. Wrapped in a JsonReader, it acts as a reader that always
            /// succeeds with Hint.
            /// </summary>
            public override Result<AlertRemovedHint, JsonError> Invoke(JsonValue json)
            {
                return Result<AlertRemovedHint, JsonError>.NewOk(Hint);
            }
        }

        [Serializable]
        internal sealed class ErrorHintResult : FSharpFunc<JsonValue, Result<AlertRemovedHint, JsonError>>
        {
            public JsonError Error;

            internal ErrorHintResult(JsonError error)
            {
                Error = error;
            }

            /// <summary>
            /// Ignores its JSON argument and always fails with the stored error. This is the
            /// failing partner of OkHintResult.
            /// </summary>
            public override Result<AlertRemovedHint, JsonError> Invoke(JsonValue json)
            {
                return Result<AlertRemovedHint, JsonError>.NewError(Error);
            }
        }

        [Serializable]
        internal sealed class HintErrorReader : FSharpFunc<string, JsonReader<AlertRemovedHint>>
        {
            internal HintErrorReader()
            {
            }

            /// <summary>
            /// Turns a message into a reader that always fails with ErrorWithMessage carrying that
            /// text. For example, the message "unknown hint" gives a reader that returns that error
            /// for any input.
            /// </summary>
            public override JsonReader<AlertRemovedHint> Invoke(string message)
            {
                JsonError error = JsonError.NewErrorWithMessage(message);
                return JsonReader<AlertRemovedHint>.NewJsonReader(new ErrorHintResult(error));
            }
        }

        [Serializable]
        internal sealed class RemovedTupleFactory : OptimizedClosures.FSharpFunc<string, FSharpOption<int>, FSharpOption<AlertRemovedHint>, Tuple<string, FSharpOption<int>, FSharpOption<AlertRemovedHint>>>
        {
            internal RemovedTupleFactory()
            {
            }

            /// <summary>
            /// Curried three-argument closure that only packs id, position and hint into a tuple,
            /// in that order. RemovedReader unpacks it in the same positions.
            /// </summary>
            public override Tuple<string, FSharpOption<int>, FSharpOption<AlertRemovedHint>> Invoke(string id, FSharpOption<int> position, FSharpOption<AlertRemovedHint> hint)
            {
                return new Tuple<string, FSharpOption<int>, FSharpOption<AlertRemovedHint>>(id, position, hint);
            }
        }

        [Serializable]
        internal sealed class RemovedReader : FSharpFunc<Tuple<string, FSharpOption<int>, FSharpOption<AlertRemovedHint>>, JsonReader<Removed>>
        {
            internal RemovedReader()
            {
            }

            /// <summary>
            /// Unpacks the tuple by position (Item1 is id, Item2 is position, Item3 is hint) and
            /// wraps a Removed without reading more JSON.
            /// </summary>
            public override JsonReader<Removed> Invoke(Tuple<string, FSharpOption<int>, FSharpOption<AlertRemovedHint>> fields)
            {
                FSharpOption<int> position = fields.Item2;
                string id = fields.Item1;
                FSharpOption<AlertRemovedHint> hint = fields.Item3;
                return AutoOpens.readJson.Return<Removed>(new Removed(id, position, hint));
            }
        }

        [Serializable]
        internal sealed class FailedResultFunction<T> : FSharpFunc<JsonValue, Result<T, JsonError>>
        {
            public JsonError Error;

            internal FailedResultFunction(JsonError error)
            {
                Error = error;
            }

            /// <summary>
            /// Generic form of the fixed-error reader: every call returns Error(Error), whatever
            /// the JSON input.
            /// </summary>
            public override Result<T, JsonError> Invoke(JsonValue json)
            {
                return Result<T, JsonError>.NewError(Error);
            }
        }

        [Serializable]
        internal sealed class WordMeaningErrorFunction : FSharpFunc<JsonValue, Result<WordMeaning, JsonError>>
        {
            public JsonError Error;

            internal WordMeaningErrorFunction(JsonError error)
            {
                Error = error;
            }

            /// <summary>
            /// Same fixed-error pattern, typed for WordMeaning results.
            /// </summary>
            public override Result<WordMeaning, JsonError> Invoke(JsonValue json)
            {
                return Result<WordMeaning, JsonError>.NewError(Error);
            }
        }

        [Serializable]
        internal sealed class EnhancementResultWithPosReader : FSharpFunc<string, JsonReader<EnhancementResult>>
        {
            /// <summary>
            /// Meanings parsed by the earlier step, kept until pos is available.
            /// </summary>
            public WordMeaning[] meanings;

            internal EnhancementResultWithPosReader(WordMeaning[] meanings)
            {
                this.meanings = meanings;
            }

            public override JsonReader<EnhancementResult> Invoke(string pos)
            {
                // Builds EnhancementResult from the captured meanings and the pos string.
                return AutoOpens.readJson.Return<EnhancementResult>(new EnhancementResult(meanings, pos));
            }
        }

        [Serializable]
        internal sealed class EnhancementPosReader : FSharpFunc<WordMeaning[], JsonReader<EnhancementResult>>
        {
            internal EnhancementPosReader()
            {
            }

            public override JsonReader<EnhancementResult> Invoke(WordMeaning[] meanings)
            {
                // pos is read with field rather than optOptionField, so its value is a plain
                // string, not an option. The result then flows into EnhancementResultWithPosReader
                // with the meanings captured.
                return AutoOpens.readJson.Bind<string, EnhancementResult>(
                    JsonR.@field<string>("pos", JsonR.@string),
                    new EnhancementResultWithPosReader(meanings));
            }
        }

        [Serializable]
        internal sealed class MuteScopeErrorFunction : FSharpFunc<JsonValue, Result<MuteScope, JsonError>>
        {
            public JsonError Error;

            internal MuteScopeErrorFunction(JsonError error)
            {
                Error = error;
            }

            /// <summary>
            /// Fixed-error reader used by MuteScopeReader when the scope text is not accepted.
            /// </summary>
            public override Result<MuteScope, JsonError> Invoke(JsonValue json)
            {
                return Result<MuteScope, JsonError>.NewError(Error);
            }
        }

        [Serializable]
        internal sealed class MuteScopeReader : FSharpFunc<string, JsonReader<MuteScope>>
        {
            internal MuteScopeReader()
            {
            }

            public override JsonReader<MuteScope> Invoke(string scope)
            {
                // string.Equals on two strings is an ordinal, case-sensitive match, so "GLOBAL" is
                // the only text that succeeds. "global" or "Global" fall through to the error.
                if (string.Equals(scope, "GLOBAL"))
                {
                    return AutoOpens.readJson.Return<MuteScope>(MuteScope.Global);
                }
                string expected = "GLOBAL";
                // Rebuilds the rejected input as a JsonValue for the error report. A null string
                // becomes JsonValue.Null instead of a string value. For example, "USER" gives
                // UnexpectedValue("GLOBAL", String "USER").
                JsonValue actual = scope == null ? JsonValue.Null : JsonValue.NewString(scope);
                JsonError error = JsonError.NewUnexpectedValue(expected, actual);
                return JsonReader<MuteScope>.NewJsonReader(new MuteScopeErrorFunction(error));
            }
        }

        [Serializable]
        internal sealed class MuteTupleFactory : OptimizedClosures.FSharpFunc<string, string, MuteScope, Tuple<string, string, MuteScope>>
        {
            internal MuteTupleFactory()
            {
            }

            /// <summary>
            /// Packs two strings and a scope into a tuple for MutedCategoryReader. Position order
            /// must match the unpacking there.
            /// </summary>
            public override Tuple<string, string, MuteScope> Invoke(string first, string second, MuteScope scope)
            {
                return new Tuple<string, string, MuteScope>(first, second, scope);
            }
        }

        [Serializable]
        internal sealed class MutedCategoryReader : FSharpFunc<Tuple<string, string, MuteScope>, JsonReader<MutedCategory>>
        {
            internal MutedCategoryReader()
            {
            }

            /// <summary>
            /// Reads the tuple by position, so the first two strings keep their order when passed
            /// to MutedCategory.
            /// </summary>
            public override JsonReader<MutedCategory> Invoke(Tuple<string, string, MuteScope> fields)
            {
                MuteScope scope = fields.Item3;
                string first = fields.Item1;
                string second = fields.Item2;
                return AutoOpens.readJson.Return<MutedCategory>(new MutedCategory(first, second, scope));
            }
        }

        [Serializable]
        internal sealed class CategoriesTupleFactory : OptimizedClosures.FSharpFunc<string, MutedCategory[], Tuple<string, MutedCategory[]>>
        {
            internal CategoriesTupleFactory()
            {
            }

            /// <summary>
            /// Pairs the text with the category array in that order for CapiStartMessageReader.
            /// </summary>
            public override Tuple<string, MutedCategory[]> Invoke(string text, MutedCategory[] categories)
            {
                return new Tuple<string, MutedCategory[]>(text, categories);
            }
        }

        [Serializable]
        internal sealed class CapiStartMessageReader : FSharpFunc<Tuple<string, MutedCategory[]>, JsonReader<CapiStartMessageResponse>>
        {
            internal CapiStartMessageReader()
            {
            }

            public override JsonReader<CapiStartMessageResponse> Invoke(Tuple<string, MutedCategory[]> fields)
            {
                string text = fields.Item1;
                MutedCategory[] categories = fields.Item2;
                // Builds the response from the tuple's two items without reading more JSON.
                return AutoOpens.readJson.Return<CapiStartMessageResponse>(new CapiStartMessageResponse(text, categories));
            }
        }

        [Serializable]
        internal sealed class FeedbackAlertAckReader : FSharpFunc<FSharpOption<OutcomeScores>, JsonReader<FeedbackAlertAck>>
        {
            internal FeedbackAlertAckReader()
            {
            }

            public override JsonReader<FeedbackAlertAck> Invoke(FSharpOption<OutcomeScores> scores)
            {
                // Wraps the optional scores as they come, so a missing value becomes a
                // FeedbackAlertAck with None.
                return AutoOpens.readJson.Return<FeedbackAlertAck>(new FeedbackAlertAck(scores));
            }
        }

        [Serializable]
        internal sealed class PaymentMethodReader : FSharpFunc<string, JsonReader<SubscriptionUserData>>
        {
            internal PaymentMethodReader()
            {
            }

            /// <summary>
            /// Maps the method string to a payment type with exact, case-sensitive matches. Unlike
            /// the mute-scope reader, it never fails.
            /// </summary>
            public override JsonReader<SubscriptionUserData> Invoke(string method)
            {
                PaymentMethodType paymentMethod;
                if (string.Equals(method, "creditCard"))
                {
                    paymentMethod = PaymentMethodType.CreditCard;
                }
                else if (string.Equals(method, "payPal"))
                {
                    paymentMethod = PaymentMethodType.PayPal;
                }
                else
                {
                    // Any other text, such as "CreditCard" in a different case or a null string,
                    // becomes Empty instead of an error.
                    paymentMethod = PaymentMethodType.Empty;
                }
                return AutoOpens.readJson.Return<SubscriptionUserData>(new SubscriptionUserData(paymentMethod));
            }
        }

        [Serializable]
        internal sealed class TurnaroundOptionTypeParser : FSharpFunc<string, FSharpOption<TurnaroundOptionType>>
        {
            internal TurnaroundOptionTypeParser()
            {
            }

            /// <summary>
            /// Exact, case-sensitive match against five names. For example, "SixHours" gives
            /// Some(SixHours), while "sixhours" matches nothing.
            /// </summary>
            public override FSharpOption<TurnaroundOptionType> Invoke(string name)
            {
                if (string.Equals(name, "Instant"))
                {
                    return FSharpOption<TurnaroundOptionType>.Some(TurnaroundOptionType.Instant);
                }
                if (string.Equals(name, "ThreeHours"))
                {
                    return FSharpOption<TurnaroundOptionType>.Some(TurnaroundOptionType.ThreeHours);
                }
                if (string.Equals(name, "SixHours"))
                {
                    return FSharpOption<TurnaroundOptionType>.Some(TurnaroundOptionType.SixHours);
                }
                if (string.Equals(name, "TwentyFourHours"))
                {
                    return FSharpOption<TurnaroundOptionType>.Some(TurnaroundOptionType.TwentyFourHours);
                }
                if (string.Equals(name, "ThreeDays"))
                {
                    return FSharpOption<TurnaroundOptionType>.Some(TurnaroundOptionType.ThreeDays);
                }
                // null is how F# represents None for FSharpOption, so unknown names give None.
                return null;
            }
        }

        [Serializable]
        internal sealed class TurnaroundTupleFactory : OptimizedClosures.FSharpFunc<string, string, bool, double, double, Tuple<string, string, bool, double, double>>
        {
            internal TurnaroundTupleFactory()
            {
            }

            /// <summary>
            /// Packs the five turnaround fields into a tuple in the order type, text, flag, first,
            /// second. TurnaroundOptionReader reads them by these positions.
            /// </summary>
            public override Tuple<string, string, bool, double, double> Invoke(string type, string text, bool flag, double first, double second)
            {
                return new Tuple<string, string, bool, double, double>(type, text, flag, first, second);
            }
        }

        [Serializable]
        internal sealed class TurnaroundOptionErrorFunction : FSharpFunc<JsonValue, Result<TurnaroundOption, JsonError>>
        {
            public JsonError Error;

            internal TurnaroundOptionErrorFunction(JsonError error)
            {
                Error = error;
            }

            /// <summary>
            /// Fixed-error reader returned when the turnaround type name cannot be turned into a
            /// type.
            /// </summary>
            public override Result<TurnaroundOption, JsonError> Invoke(JsonValue json)
            {
                return Result<TurnaroundOption, JsonError>.NewError(Error);
            }
        }

        [Serializable]
        internal sealed class TurnaroundOptionReader : FSharpFunc<Tuple<string, string, bool, double, double>, JsonReader<TurnaroundOption>>
        {
            internal TurnaroundOptionReader()
            {
            }

            public override JsonReader<TurnaroundOption> Invoke(Tuple<string, string, bool, double, double> fields)
            {
                // The tuple order differs from the constructor order below: the type name is Item1
                // here but the last constructor argument. Reordering either side swaps values of
                // the same type without any compile error.
                string typeName = fields.Item1;
                double first = fields.Item4;
                double second = fields.Item5;
                string text = fields.Item2;
                bool flag = fields.Item3;
                // The type is resolved through TurnaroundOptionType.fromString, not through
                // TurnaroundOptionTypeParser in this file.
                FSharpOption<TurnaroundOptionType> type = TurnaroundOptionType.fromString.Invoke(typeName);
                if (type != null)
                {
                    return AutoOpens.readJson.Return<TurnaroundOption>(new TurnaroundOption(text, flag, first, second, type.Value));
                }
                // If fromString gives None, the reader fails with the raw name in its message. For
                // example, a name of "Weekly" that fromString does not know gives "Bad
                // turnaroundOption: Weekly".
                JsonError error = JsonError.NewErrorWithMessage(string.Format("Bad turnaroundOption: {0}", typeName));
                return JsonReader<TurnaroundOption>.NewJsonReader(new TurnaroundOptionErrorFunction(error));
            }
        }

        [Serializable]
        internal sealed class OptionIdentity : FSharpFunc<FSharpOption<TurnaroundOption>, FSharpOption<TurnaroundOption>>
        {
            internal OptionIdentity()
            {
            }

            /// <summary>
            /// Identity over an optional turnaround option: it returns its input unchanged.
            /// </summary>
            public override FSharpOption<TurnaroundOption> Invoke(FSharpOption<TurnaroundOption> option)
            {
                return option;
            }
        }

        [Serializable]
        internal sealed class TurnaroundOptionMatcher : FSharpFunc<TurnaroundOption, bool>
        {
            /// <summary>
            /// The type to look for. The matcher returns true only for options of this type.
            /// </summary>
            public TurnaroundOptionType optionType;

            internal TurnaroundOptionMatcher(TurnaroundOptionType optionType)
            {
                this.optionType = optionType;
            }

            public override bool Invoke(TurnaroundOption option)
            {
                // Compares the option's _type with the captured type using F# generic structural
                // equality, so a predicate built for Instant matches only options whose type
                // equals Instant.
                return option._type.Equals(optionType, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        [Serializable]
        internal sealed class NativeLanguageParser : FSharpFunc<string, FSharpOption<NativeLanguage>>
        {
            internal NativeLanguageParser()
            {
            }

            public override FSharpOption<NativeLanguage> Invoke(string name)
            {
                // Hands parsing of the language name to UnionExt.fromString, which gives an option
                // of NativeLanguage.
                return UnionExt.fromString<NativeLanguage>(name);
            }
        }

        [Serializable]
        internal sealed partial class DialectParser : FSharpFunc<string, FSharpOption<Dialect>>
        {
            internal DialectParser()
            {
            }
        }
    }
}
