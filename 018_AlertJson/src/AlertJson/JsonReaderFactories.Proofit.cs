/*
 * Wraps small F# functions as C# closure classes for building JSON readers of Proofit data. Parser
 * classes turn optional text into union values through UnionExt.fromString. Tupler classes pack
 * values into one tuple, and each reader class takes a tuple of the same shape and element order.
 * The readers unpack that tuple, convert or classify the fields, and lift the finished record into
 * a JsonReader through the readJson builder's Return. No class keeps state, so instances can be
 * created freshly at each use, as UserInputsReader does with its parsers.
 */
using System;
using Elvera.Api.Data;
using static Elvera.Batteries.Union;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AlertJson
{
    internal static partial class JsonReaderFactories
    {
        internal sealed partial class DialectParser : FSharpFunc<string, FSharpOption<Dialect>>
        {
            /// <summary>
            /// Matching the text to a Dialect case is left entirely to UnionExt.fromString, and its
            /// option result is passed through unchanged.
            /// </summary>
            public override FSharpOption<Dialect> Invoke(string text)
            {
                return UnionExt.fromString<Dialect>(text);
            }
        }

        internal sealed class QuotationTypeParser : FSharpFunc<string, FSharpOption<QuotationType>>
        {
            public override FSharpOption<QuotationType> Invoke(string text)
            {
                return UnionExt.fromString<QuotationType>(text);
            }
        }

        internal sealed class SpaceTypeParser : FSharpFunc<string, FSharpOption<SpaceType>>
        {
            public override FSharpOption<SpaceType> Invoke(string text)
            {
                return UnionExt.fromString<SpaceType>(text);
            }
        }

        /// <summary>
        /// Element order matters: UserInputsReader reads Item1 as native language, Item2 as
        /// dialect, Item3 as quotation type and Item4 as space type, so swapping arguments here
        /// changes which field each string fills.
        /// </summary>
        internal sealed class StringOptionQuadTupler : OptimizedClosures.FSharpFunc<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>>
        {
            public override Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>> Invoke(FSharpOption<string> first, FSharpOption<string> second, FSharpOption<string> third, FSharpOption<string> fourth)
            {
                return Tuple.Create(first, second, third, fourth);
            }
        }

        internal sealed class UserInputsReader : FSharpFunc<Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, JsonReader<UserInputs>>
        {
            public override JsonReader<UserInputs> Invoke(Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>> inputs)
            {
                FSharpOption<string> spaceText = inputs.Item4;
                FSharpOption<string> quotationText = inputs.Item3;
                FSharpOption<string> nativeLanguageText = inputs.Item1;
                FSharpOption<string> dialectText = inputs.Item2;
                // OptionModule.Bind returns None when the input is None and does not call the
                // parser. For Some text it returns the parser's own option, so each of the four
                // fields is optional on its own.
                FSharpOption<NativeLanguage> nativeLanguage = OptionModule.Bind<string, NativeLanguage>(new NativeLanguageParser(), nativeLanguageText);
                FSharpOption<Dialect> dialect = OptionModule.Bind<string, Dialect>(new DialectParser(), dialectText);
                FSharpOption<QuotationType> quotationType = OptionModule.Bind<string, QuotationType>(new QuotationTypeParser(), quotationText);
                FSharpOption<SpaceType> spaceType = OptionModule.Bind<string, SpaceType>(new SpaceTypeParser(), spaceText);
                // The UserInputs value is built first and then lifted into a JsonReader with the
                // builder's Return, so this reader only packages values that were already read.
                return Elvera.Json.AutoOpens.readJson.Return<UserInputs>(new UserInputs(nativeLanguage, dialect, quotationType, spaceType));
            }
        }

        internal sealed class OptionToStringFunc<T> : OptimizedClosures.FSharpFunc<string, T, string>
        {
            /// <summary>
            /// The key argument is ignored, and only the value's ToString result is returned.
            /// </summary>
            public override string Invoke(string key, T option)
            {
                return option.ToString();
            }
        }

        /// <summary>
        /// The tuple keeps the argument order: number, label, first option list, second option
        /// list, user inputs. TurnaroundOptionsResponseReader reads the fields by those positions.
        /// </summary>
        internal sealed class TurnaroundOptionsTupler : OptimizedClosures.FSharpFunc<int, string, FSharpList<FSharpOption<TurnaroundOption>>, FSharpList<FSharpOption<TurnaroundOption>>, UserInputs, Tuple<int, string, FSharpList<FSharpOption<TurnaroundOption>>, FSharpList<FSharpOption<TurnaroundOption>>, UserInputs>>
        {
            public override Tuple<int, string, FSharpList<FSharpOption<TurnaroundOption>>, FSharpList<FSharpOption<TurnaroundOption>>, UserInputs> Invoke(int number, string label, FSharpList<FSharpOption<TurnaroundOption>> firstOptions, FSharpList<FSharpOption<TurnaroundOption>> secondOptions, UserInputs userInputs)
            {
                return Tuple.Create(number, label, firstOptions, secondOptions, userInputs);
            }
        }

        internal sealed class TurnaroundOptionsResponseReader : FSharpFunc<Tuple<int, string, FSharpList<FSharpOption<TurnaroundOption>>, FSharpList<FSharpOption<TurnaroundOption>>, UserInputs>, JsonReader<TurnaroundOptionsResponse>>
        {
            public override JsonReader<TurnaroundOptionsResponse> Invoke(Tuple<int, string, FSharpList<FSharpOption<TurnaroundOption>>, FSharpList<FSharpOption<TurnaroundOption>>, UserInputs> fields)
            {
                int number = fields.Item1;
                UserInputs userInputs = fields.Item5;
                FSharpList<FSharpOption<TurnaroundOption>> firstOptions = fields.Item3;
                string label = fields.Item2;
                FSharpList<FSharpOption<TurnaroundOption>> secondOptions = fields.Item4;
                // Both option lists go through TurnaroundOptionsList.fromList. The first list
                // fills the third constructor argument and the second list fills the fourth, as in
                // the tuple's order.
                return Elvera.Json.AutoOpens.readJson.Return<TurnaroundOptionsResponse>(new TurnaroundOptionsResponse(number, label, TurnaroundOptionsList.fromList(firstOptions), TurnaroundOptionsList.fromList(secondOptions), userInputs));
            }
        }

        internal sealed class JobDateOptionsTupler : OptimizedClosures.FSharpFunc<string, FSharpOption<DateTime>, FSharpOption<DateTime>, Tuple<string, FSharpOption<DateTime>, FSharpOption<DateTime>>>
        {
            public override Tuple<string, FSharpOption<DateTime>, FSharpOption<DateTime>> Invoke(string status, FSharpOption<DateTime> firstDate, FSharpOption<DateTime> secondDate)
            {
                return Tuple.Create(status, firstDate, secondDate);
            }
        }

        internal sealed class ProofitCreateJobReader : FSharpFunc<Tuple<string, FSharpOption<DateTime>, FSharpOption<DateTime>>, JsonReader<ProofitCreateJob>>
        {
            public override JsonReader<ProofitCreateJob> Invoke(Tuple<string, FSharpOption<DateTime>, FSharpOption<DateTime>> fields)
            {
                FSharpOption<DateTime> firstDate = fields.Item2;
                string rawStatus = fields.Item1;
                FSharpOption<DateTime> secondDate = fields.Item3;
                // A null status becomes the empty string, which falls to the default case.
                // Lowercasing makes matching ignore case, so "Building" and "BUILDING" both reach
                // the "building" case.
                string status = !string.Equals(rawStatus, null) ? rawStatus.ToLower() : "";
                JsonReader.JsonReaderBuilder builder = Elvera.Json.AutoOpens.readJson;
                ProofitCreateJob result;
                switch (status)
                {
                    case "new":
                    case "building":
                        // New and building jobs succeed only when both dates are present. For
                        // example, status "new" with a first date but no second date gives
                        // GenericError.
                        if (firstDate != null && secondDate != null)
                        {
                            result = ProofitCreateJob.NewSuccess(new ProofitCreateJobSuccess(firstDate.Value, secondDate.Value));
                        }
                        else
                        {
                            result = ProofitCreateJob.GenericError;
                        }
                        break;
                    case "paymenterror":
                        result = ProofitCreateJob.PaymentError;
                        break;
                    case "duplicate":
                        result = ProofitCreateJob.Duplicate;
                        break;
                    case "emptydocument":
                        result = ProofitCreateJob.EmptyDocument;
                        break;
                    case "complexinternalstructure":
                        result = ProofitCreateJob.ComplexInternalStructure;
                        break;
                    // Only this status is matched with an underscore. It maps to
                    // WordCountDiscrepancy, not to a bad-request case.
                    case "bad_request":
                        result = ProofitCreateJob.WordCountDiscrepancy;
                        break;
                    default:
                        // Any status not listed above keeps its raw text, in the original casing,
                        // inside ProofitError. A null status passes null.
                        result = ProofitCreateJob.NewProofitError(rawStatus);
                        break;
                }
                return builder.Return<ProofitCreateJob>(result);
            }
        }
    }
}
