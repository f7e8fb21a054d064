/*
 * Builds the JSON readers for alert data as chains of continuations. Each class is an F# function
 * object that receives the value produced by the previous step and keeps the values gathered so
 * far in fields. It then calls readJson.Bind with the next field reader and a new continuation
 * carrying those values. The last step of each chain calls readJson.Return to assemble the
 * finished object, so fields are requested in the order the chain is wired. Chains cover score
 * triples, alternative edit operations, ranges, highlight ranges, transforms and sub-alerts.
 * AlertSpanParser instead gathers arguments into a closure that later builds a nine-item tuple.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Elvera.Api.Data;
using Elvera.Batteries.Errors;
using Elvera.Json;
using static Elvera.Json.AutoOpens;

namespace AlertJson
{
    internal static partial class JsonReaderFactories
    {
        internal sealed partial class EngagementScoreReader : FSharpFunc<double, JsonReader<OutcomeScores>>
        {
            /// <summary>
            /// Keeps the score handed over by CorrectnessScoreReader so it survives until the
            /// Engagement field has been read.
            /// </summary>
            [DebuggerNonUserCode]
            internal EngagementScoreReader(double _arg4)
            {
                this._arg4 = _arg4;
            }

            /// <summary>
            /// The parameter receives the value read from the Correctness field. The earlier score
            /// and this one go to ToneScoreReader, which continues the chain toward OutcomeScores.
            /// </summary>
            public override JsonReader<OutcomeScores> Invoke(double correctness)
            {
                // Bind runs the Engagement float reader first and feeds its result to the new
                // ToneScoreReader, so both captured scores travel inside that object.
                return readJson.Bind(JsonR.@field("Engagement", JsonR.@float), new ToneScoreReader(_arg4, correctness));
            }
        }

        /// <summary>
        /// Receives a score read by an earlier step and reads Correctness next. For example, a
        /// firstScore of 0.8 and a Correctness of 0.6 build EngagementScoreReader with 0.8, which
        /// is later invoked with 0.6.
        /// </summary>
        [Serializable]
        internal sealed class CorrectnessScoreReader : FSharpFunc<double, JsonReader<OutcomeScores>>
        {
            [DebuggerNonUserCode]
            internal CorrectnessScoreReader()
            {
            }

            public override JsonReader<OutcomeScores> Invoke(double firstScore)
            {
                return readJson.Bind(JsonR.@field("Correctness", JsonR.@float), new EngagementScoreReader(firstScore));
            }
        }

        /// <summary>
        /// Final step for attributes. It wraps the single string value in TransformJsonAttributes
        /// without reading anything further.
        /// </summary>
        [Serializable]
        internal sealed class AttributesContinuation : FSharpFunc<string, JsonReader<TransformJsonAttributes>>
        {
            [DebuggerNonUserCode]
            internal AttributesContinuation()
            {
            }

            public override JsonReader<TransformJsonAttributes> Invoke(string value)
            {
                return readJson.Return(new TransformJsonAttributes(value));
            }
        }

        /// <summary>
        /// Holds a fixed JsonError and acts as the body of a reader that always fails with it.
        /// </summary>
        [Serializable]
        internal sealed class ErrorResultContinuation : FSharpFunc<JsonValue, Result<TransformJsonAlternativeOp, JsonError>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public JsonError error;

            [DebuggerNonUserCode]
            internal ErrorResultContinuation(JsonError error)
            {
                this.error = error;
            }

            /// <summary>
            /// The JsonValue argument is ignored, so every input yields the same error.
            /// </summary>
            public override Result<TransformJsonAlternativeOp, JsonError> Invoke(JsonValue json)
            {
                return Result<TransformJsonAlternativeOp, JsonError>.NewError(error);
            }
        }

        /// <summary>
        /// Last link of the alternative-operation chain. It holds attributes, insert and delete
        /// from earlier steps and receives retain, the final optional field.
        /// </summary>
        [Serializable]
        internal sealed class AlternativeOpContinuation : FSharpFunc<FSharpOption<int>, JsonReader<TransformJsonAlternativeOp>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<TransformJsonAttributes> attributes;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<string> insert;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<int> delete;

            [DebuggerNonUserCode]
            internal AlternativeOpContinuation(FSharpOption<TransformJsonAttributes> attributes, FSharpOption<string> insert, FSharpOption<int> delete)
            {
                this.attributes = attributes;
                this.insert = insert;
                this.delete = delete;
            }

            public override JsonReader<TransformJsonAlternativeOp> Invoke(FSharpOption<int> retain)
            {
                FSharpOption<string> insertOption;
                string text;
                FSharpOption<int> countOption;
                int count;
                FSharpFunc<JsonValue, Result<TransformJsonAlternativeOp, JsonError>> errorReader;
                // F# represents None as null, so these null checks test whether each optional
                // field produced a value. Insert is checked first, then delete, then retain. An
                // object carrying both insert and retain, such as insert "x" with retain 3,
                // becomes Insert("x", attributes) and the retain count is dropped.
                if (insert != null)
                {
                    insertOption = insert;
                    text = insertOption.Value;
                    // The same attributes option is attached whichever kind of operation is
                    // chosen, including when it is None.
                    return readJson.Return(TransformJsonAlternativeOp.NewInsert(text, attributes));
                }
                if (delete != null)
                {
                    countOption = delete;
                    count = countOption.Value;
                    return readJson.Return(TransformJsonAlternativeOp.NewDelete(count, attributes));
                }
                if (retain != null)
                {
                    countOption = retain;
                    count = countOption.Value;
                    return readJson.Return(TransformJsonAlternativeOp.NewRetain(count, attributes));
                }
                // Reached only when insert, delete and retain are all None, for example an object
                // that carries attributes alone.
                JsonError error = JsonError.NewErrorWithMessage("unknown alternative operation");
                // The error is wrapped directly with NewJsonReader around ErrorResultContinuation,
                // so this reader fails instead of returning an operation.
                errorReader = new ErrorResultContinuation(error);
                return JsonReader<TransformJsonAlternativeOp>.NewJsonReader(errorReader);
            }
        }

        /// <summary>
        /// Carries attributes and insert forward, receives the delete option, and then reads the
        /// optional retain integer.
        /// </summary>
        [Serializable]
        internal sealed class RetainOptionContinuation : FSharpFunc<FSharpOption<int>, JsonReader<TransformJsonAlternativeOp>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<TransformJsonAttributes> attributes;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<string> insert;

            [DebuggerNonUserCode]
            internal RetainOptionContinuation(FSharpOption<TransformJsonAttributes> attributes, FSharpOption<string> insert)
            {
                this.attributes = attributes;
                this.insert = insert;
            }

            public override JsonReader<TransformJsonAlternativeOp> Invoke(FSharpOption<int> delete)
            {
                // Retain is read as an option even when insert or delete is already present. The
                // choice among the three is made only afterwards, in AlternativeOpContinuation.
                return readJson.Bind(JsonR.optOptionField("retain", JsonR.@int), new AlternativeOpContinuation(attributes, insert, delete));
            }
        }

        /// <summary>
        /// Receives the optional insert string and reads the optional delete integer next, still
        /// carrying the attributes.
        /// </summary>
        [Serializable]
        internal sealed class DeleteOptionContinuation : FSharpFunc<FSharpOption<string>, JsonReader<TransformJsonAlternativeOp>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<TransformJsonAttributes> attributes;

            [DebuggerNonUserCode]
            internal DeleteOptionContinuation(FSharpOption<TransformJsonAttributes> attributes)
            {
                this.attributes = attributes;
            }

            public override JsonReader<TransformJsonAlternativeOp> Invoke(FSharpOption<string> insert)
            {
                return readJson.Bind(JsonR.optOptionField("delete", JsonR.@int), new RetainOptionContinuation(attributes, insert));
            }
        }

        /// <summary>
        /// Starts the field reads of an alternative operation once attributes are known. It reads
        /// insert, then delete, then retain, each as an option, so each of them can end up as None.
        /// </summary>
        [Serializable]
        internal sealed class InsertOptionReader : FSharpFunc<FSharpOption<TransformJsonAttributes>, JsonReader<TransformJsonAlternativeOp>>
        {
            [DebuggerNonUserCode]
            internal InsertOptionReader()
            {
            }

            public override JsonReader<TransformJsonAlternativeOp> Invoke(FSharpOption<TransformJsonAttributes> attributes)
            {
                return readJson.Bind(JsonR.optOptionField("insert", JsonR.@string), new DeleteOptionContinuation(attributes));
            }
        }

        /// <summary>
        /// Wraps the array of parsed operations in a TransformJsonAlternative. The array is passed
        /// on as received, including when it is empty.
        /// </summary>
        [Serializable]
        internal sealed class AlternativeArrayContinuation : FSharpFunc<TransformJsonAlternativeOp[], JsonReader<TransformJsonAlternative>>
        {
            [DebuggerNonUserCode]
            internal AlternativeArrayContinuation()
            {
            }

            public override JsonReader<TransformJsonAlternative> Invoke(TransformJsonAlternativeOp[] ops)
            {
                return readJson.Return(new TransformJsonAlternative(ops));
            }
        }

        /// <summary>
        /// Holds the start offset so the range can be built as soon as the end offset arrives.
        /// </summary>
        [Serializable]
        internal sealed class RangeEndContinuation : FSharpFunc<int, JsonReader<TransformJsonRange>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int start;

            [DebuggerNonUserCode]
            internal RangeEndContinuation(int start)
            {
                this.start = start;
            }

            public override JsonReader<TransformJsonRange> Invoke(int end)
            {
                // Example: a start of 4 and an "e" of 9 give TransformJsonRange(4, 9).
                return readJson.Return(new TransformJsonRange(start, end));
            }
        }

        /// <summary>
        /// Receives the start offset read by an earlier step and reads the integer field "e" as the
        /// end.
        /// </summary>
        [Serializable]
        internal sealed class RangeStartReader : FSharpFunc<int, JsonReader<TransformJsonRange>>
        {
            [DebuggerNonUserCode]
            internal RangeStartReader()
            {
            }

            public override JsonReader<TransformJsonRange> Invoke(int start)
            {
                return readJson.Bind(JsonR.@field("e", JsonR.@int), new RangeEndContinuation(start));
            }
        }

        /// <summary>
        /// Final step of a highlight range. It maps the optional type string to a range type and
        /// builds the range from the captured start and end.
        /// </summary>
        [Serializable]
        internal sealed class HighlightRangeTypeContinuation : FSharpFunc<FSharpOption<string>, JsonReader<TransformJsonHighlightRange>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int start;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int end;

            [DebuggerNonUserCode]
            internal HighlightRangeTypeContinuation(int start, int end)
            {
                this.start = start;
                this.end = end;
            }

            public override JsonReader<TransformJsonHighlightRange> Invoke(FSharpOption<string> highlightType)
            {
                FSharpOption<string> typeOption;
                TransformJsonHighlightRangeType rangeType;
                // Only the exact strings "main" and "focus" select Main and Focus. string.Equals
                // compares ordinally and is case-sensitive, so "Main", any other text, or a
                // missing type all give Both.
                if (highlightType != null)
                {
                    typeOption = highlightType;
                    TransformJsonHighlightRangeType aggregateType = (!string.Equals(typeOption.Value, "main")) ? ((!string.Equals(typeOption.Value, "focus")) ? TransformJsonHighlightRangeType.Both : TransformJsonHighlightRangeType.Focus) : TransformJsonHighlightRangeType.Main;
                    rangeType = aggregateType;
                }
                else
                {
                    rangeType = TransformJsonHighlightRangeType.Both;
                }
                TransformJsonHighlightRangeType data = rangeType;
                return readJson.Return(new TransformJsonHighlightRange(start, end, data));
            }
        }

        /// <summary>
        /// Holds the start offset and, once the end arrives, reads the optional "type" field.
        /// </summary>
        [Serializable]
        internal sealed class HighlightTypeContinuation : FSharpFunc<int, JsonReader<TransformJsonHighlightRange>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int start;

            [DebuggerNonUserCode]
            internal HighlightTypeContinuation(int start)
            {
                this.start = start;
            }

            public override JsonReader<TransformJsonHighlightRange> Invoke(int end)
            {
                return readJson.Bind(JsonR.optOptionField("type", JsonR.@string), new HighlightRangeTypeContinuation(start, end));
            }
        }

        /// <summary>
        /// Receives a highlight's start offset and reads its end from "e", the same key the plain
        /// range reader uses.
        /// </summary>
        [Serializable]
        internal sealed class HighlightRangeStartReader : FSharpFunc<int, JsonReader<TransformJsonHighlightRange>>
        {
            [DebuggerNonUserCode]
            internal HighlightRangeStartReader()
            {
            }

            public override JsonReader<TransformJsonHighlightRange> Invoke(int start)
            {
                return readJson.Bind(JsonR.@field("e", JsonR.@int), new HighlightTypeContinuation(start));
            }
        }

        /// <summary>
        /// Last step of the transform chain. It combines the optional alternatives, the context
        /// range and the highlights array into a TransformJson.
        /// </summary>
        [Serializable]
        internal sealed class HighlightsContinuation : FSharpFunc<TransformJsonHighlightRange[], JsonReader<TransformJson>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<TransformJsonAlternative[]> alternatives;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public TransformJsonRange context;

            [DebuggerNonUserCode]
            internal HighlightsContinuation(FSharpOption<TransformJsonAlternative[]> alternatives, TransformJsonRange context)
            {
                this.alternatives = alternatives;
                this.context = context;
            }

            public override JsonReader<TransformJson> Invoke(TransformJsonHighlightRange[] highlights)
            {
                return readJson.Return(new TransformJson(alternatives, context, highlights));
            }
        }

        /// <summary>
        /// Carries the alternatives forward and, once given the context range, reads the highlights
        /// field. Each array element is parsed by TransformJsonHighlightRange.jsonReader.
        /// </summary>
        [Serializable]
        internal sealed class ContextContinuation : FSharpFunc<TransformJsonRange, JsonReader<TransformJson>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<TransformJsonAlternative[]> alternatives;

            [DebuggerNonUserCode]
            internal ContextContinuation(FSharpOption<TransformJsonAlternative[]> alternatives)
            {
                this.alternatives = alternatives;
            }

            public override JsonReader<TransformJson> Invoke(TransformJsonRange context)
            {
                return readJson.Bind(JsonR.@field("highlights", JsonR.arrayOf(TransformJsonHighlightRange.jsonReader)), new HighlightsContinuation(alternatives, context));
            }
        }

        /// <summary>
        /// Receives the optional alternatives array read by an earlier step and reads the context
        /// field through TransformJsonRange.jsonReader.
        /// </summary>
        [Serializable]
        internal sealed class ContextReader : FSharpFunc<FSharpOption<TransformJsonAlternative[]>, JsonReader<TransformJson>>
        {
            [DebuggerNonUserCode]
            internal ContextReader()
            {
            }

            public override JsonReader<TransformJson> Invoke(FSharpOption<TransformJsonAlternative[]> alternatives)
            {
                return readJson.Bind(JsonR.@field("context", TransformJsonRange.jsonReader), new ContextContinuation(alternatives));
            }
        }

        /// <summary>
        /// Carries id and label. After the transform has been read, it reads the optional
        /// highlightText and builds the SubAlert.
        /// </summary>
        [Serializable]
        internal sealed class SubAlertContinuation : FSharpFunc<TransformJson, JsonReader<SubAlert>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string id;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<string> label;

            [DebuggerNonUserCode]
            internal SubAlertContinuation(string id, FSharpOption<string> label)
            {
                this.id = id;
                this.label = label;
            }

            public override JsonReader<SubAlert> Invoke(TransformJson transform)
            {
                // highlightText?.Value turns the option into a plain string. None is null, so a
                // highlightText that yields no value is passed to SubAlert as null rather than as
                // an option.
                return readJson.Bind(JsonR.optOptionField("highlightText", JsonR.@string),
                    FSharpFunc<FSharpOption<string>, JsonReader<SubAlert>>.FromConverter(highlightText => readJson.Return(new SubAlert(id, label, transform, highlightText?.Value))));
            }
        }

        /// <summary>
        /// Holds the id and, once given the optional label, reads the transformJson field with
        /// TransformJson.jsonReader.
        /// </summary>
        [Serializable]
        internal sealed class SubAlertIdContinuation : FSharpFunc<FSharpOption<string>, JsonReader<SubAlert>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string id;

            [DebuggerNonUserCode]
            internal SubAlertIdContinuation(string id)
            {
                this.id = id;
            }

            public override JsonReader<SubAlert> Invoke(FSharpOption<string> label)
            {
                return readJson.Bind(JsonR.@field("transformJson", TransformJson.jsonReader), new SubAlertContinuation(id, label));
            }
        }

        /// <summary>
        /// Receives the sub-alert id read by an earlier step and reads the optional label. After
        /// that, the chain reads transformJson and highlightText in turn.
        /// </summary>
        [Serializable]
        internal sealed class SubAlertLabelReader : FSharpFunc<string, JsonReader<SubAlert>>
        {
            [DebuggerNonUserCode]
            internal SubAlertLabelReader()
            {
            }

            public override JsonReader<SubAlert> Invoke(string id)
            {
                return readJson.Bind(JsonR.optOptionField("label", JsonR.@string), new SubAlertIdContinuation(id));
            }
        }

        /// <summary>
        /// A curried function of nine arguments built on an OptimizedClosures base. The first five
        /// arguments, four optional integers and a string, arrive in a single Invoke. The remaining
        /// four strings are taken by the returned AlertSpanClosure. The result nests its last two
        /// strings in an inner Tuple, because System.Tuple holds seven items before its rest
        /// element.
        /// </summary>
        [Serializable]
        internal sealed class AlertSpanParser : OptimizedClosures.FSharpFunc<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>>>>>>
        {
            [DebuggerNonUserCode]
            internal AlertSpanParser()
            {
            }

            [DebuggerNonUserCode]
            public override FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>>>>> Invoke(FSharpOption<int> begin, FSharpOption<int> end, FSharpOption<int> highlightBegin, FSharpOption<int> fourth, string details)
            {
                // Captures the five values, together with a reference to this parser, so the later
                // four-string call has every input it needs.
                return new AlertSpanClosure(this, begin, end, highlightBegin, fourth, details);
            }
        }

        [Serializable]
        internal sealed partial class AlertSpanClosure : OptimizedClosures.FSharpFunc<string, string, string, string, Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>>
        {
            /// <summary>
            /// Back reference to the AlertSpanParser that created this closure.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AlertSpanParser Parent;

            /// <summary>
            /// The five fields from here through Details hold the arguments in the order
            /// AlertSpanParser.Invoke received them.
            /// </summary>
            public FSharpOption<int> Begin;

            public FSharpOption<int> End;

            public FSharpOption<int> HighlightBegin;

            public FSharpOption<int> Fourth;

            public string Details;

            [DebuggerNonUserCode]
            internal AlertSpanClosure(AlertSpanParser parent, FSharpOption<int> begin, FSharpOption<int> end, FSharpOption<int> highlightBegin, FSharpOption<int> fourth, string details)
            {
                Parent = parent;
                Begin = begin;
                End = end;
                HighlightBegin = highlightBegin;
                Fourth = fourth;
                Details = details;
            }
        }
    }
}
