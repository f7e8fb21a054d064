/*
 * Holds hand-built closure classes that turn JSON objects into Alert, Finished, AlertChanges and
 * Emotion values through the readJson builder from AutoOpens. AlertReader combines ten alert
 * fields applicatively with <!> and <*> into one tuple, then binds that tuple to AlertBuilderFunc
 * together with the values it was invoked with. The Emotion readers form a chain of binds: each
 * Invoke receives the previous field's value, reads one more field, and constructs the next
 * closure carrying everything read so far in its fields until EmotionBuilder makes the Emotion.
 * Finished and AlertChanges end the same way, with a closure that wraps the parsed parts using
 * Return, which reads no further JSON.
 */
namespace AlertJson
{
    using System;
    using System.Diagnostics;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;
    using Elvera.Json;
    using Elvera.Api.Data;
    using Elvera.Batteries.Errors;

    internal static partial class JsonReaderFactories
    {
        internal sealed partial class AlertReader : FSharpFunc<Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>, JsonReader<Alert>>
        {
            /// <summary>
            /// Receives nine values: four optional ints, three strings and a nested pair of
            /// strings. It first builds one reader for ten JSON fields, then binds it so
            /// AlertBuilderFunc gets the parsed tuple plus eight of the inputs and a flag; the
            /// ninth string itself is not forwarded, only whether it has content.
            /// </summary>
            public override JsonReader<Alert> Invoke(Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>> fields)
            {
                var sixth = fields.Item6;
                var ninth = fields.Rest.Item2;
                var fifth = fields.Item5;
                var fourth = fields.Item4;
                var third = fields.Item3;
                var seventh = fields.Item7;
                var second = fields.Item2;
                var eighth = fields.Rest.Item1;
                var first = fields.Item1;
                // True only when the ninth value has a non-whitespace character: null, "" and "  "
                // all give false, while " x" gives true.
                var hasNinth = !string.IsNullOrWhiteSpace(ninth);
                var @is = AutoOpens.readJson;
                // Starts the applicative chain: <!> maps AlertFieldsClosure, a curried function of
                // ten arguments, over the "examples" reader, leaving a reader of a function that
                // still expects nine more fields. Each following <*> feeds one field, so the step
                // order must match that closure's parameter order; swapping two string steps would
                // still compile but put values in the wrong slots.
                var withExamples = JsonReader<string>.op_LessBangGreater<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>>>>(
                    new AlertFieldsClosure(),
                    JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("examples", (string)null), JsonR.@string));
                var withCategory = JsonReader<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>>>>.op_LessMultiplyGreater<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>>>(
                    withExamples,
                    JsonR.@field<string>("category", JsonR.@string));
                var withCategoryHuman = JsonReader<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>>>.op_LessMultiplyGreater<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>>(
                    withCategory,
                    JsonR.@field<string>("categoryHuman", JsonR.@string));
                var withGroup = JsonReader<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>>.op_LessMultiplyGreater<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>(
                    withCategoryHuman,
                    JsonR.@field<string>("group", JsonR.@string));
                // pid and pname use JsonR.Weak.string rather than the JsonR.string reader used for
                // the other text fields.
                var withPid = JsonReader<FSharpFunc<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>>.op_LessMultiplyGreater<string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>(
                    withGroup,
                    JsonR.@field<string>("pid", JsonR.Weak.@string));
                var withPname = JsonReader<FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>.op_LessMultiplyGreater<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>(
                    withPid,
                    JsonR.@field<string>("pname", JsonR.Weak.@string));
                // sentence_no is the only int slot, seventh in the resulting tuple after the six
                // strings.
                var withSentence = JsonReader<FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>.op_LessMultiplyGreater<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>(
                    withPname,
                    JsonReader<int>.op_DotDivideBang(new Tuple<string, int>("sentence_no", 0), JsonR.@int));
                var withReplacements = JsonReader<FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>.op_LessMultiplyGreater<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>(
                    withSentence,
                    JsonReader<string[]>.op_DotDivideBang(new Tuple<string, string[]>("replacements", new string[0]), JsonR.arrayOf<string>(JsonR.@string)));
                var l = JsonReader<FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>.op_LessMultiplyGreater<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>(
                    withReplacements,
                    JsonReader<string[]>.op_DotDivideBang(new Tuple<string, string[]>("transforms", new string[0]), JsonR.arrayOf<string>(JsonR.@string)));
                var withTodo = JsonReader<FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>.op_LessMultiplyGreater<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>(
                    l,
                    JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("todo", (string)null), JsonR.@string));
                // Bind runs AlertBuilderFunc only once the combined reader yields the ten-field
                // tuple. The captured values are passed as sixth, fifth, fourth, third, seventh,
                // second, eighth, first, then the flag, and that order has to match
                // AlertBuilderFunc's constructor.
                return @is.Bind<Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>, Alert>(withTodo, new AlertBuilderFunc(sixth, fifth, fourth, third, seventh, second, eighth, first, hasNinth));
            }
        }
        /// <summary>
        /// Packs an optional score, optional OutcomeScores and a string array into one tuple.
        /// Deriving from the three-argument OptimizedClosures.FSharpFunc lets a caller pass all
        /// three at once rather than through three curried calls. FinishedBuilder reads the parts
        /// back by these positions.
        /// </summary>
        [Serializable]
        internal sealed class OutcomesTupleBuilder : OptimizedClosures.FSharpFunc<FSharpOption<double>, FSharpOption<OutcomeScores>, string[], Tuple<FSharpOption<double>, FSharpOption<OutcomeScores>, string[]>>
        {
            [DebuggerNonUserCode]
            internal OutcomesTupleBuilder()
            {
            }
            public override Tuple<FSharpOption<double>, FSharpOption<OutcomeScores>, string[]> Invoke(FSharpOption<double> a, FSharpOption<OutcomeScores> b, string[] c)
            {
                return new Tuple<FSharpOption<double>, FSharpOption<OutcomeScores>, string[]>(a, b, c);
            }
        }
        /// <summary>
        /// Adapts an int reader into a double reader: each JsonValue is parsed by IntReader and its
        /// Result is handed to ConvertIntResultToDouble, so a value has to get through the int
        /// reader first.
        /// </summary>
        [Serializable]
        internal sealed class DoubleResultConverter : FSharpFunc<JsonValue, Result<double, JsonError>>
        {
            /// <summary>
            /// The wrapped int reader, set once by the constructor and used on every Invoke.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<JsonValue, Result<int, JsonError>> IntReader;

            [DebuggerNonUserCode]
            internal DoubleResultConverter(FSharpFunc<JsonValue, Result<int, JsonError>> intReader)
            {
                this.IntReader = intReader;
            }

            public override Result<double, JsonError> Invoke(JsonValue json)
            {
                return ConvertIntResultToDouble(IntReader.Invoke(json));
            }
        }
        /// <summary>
        /// Final step of reading a Finished value: takes the tuple shaped by OutcomesTupleBuilder
        /// and the revision captured at construction, and returns the result through Return without
        /// reading more JSON.
        /// </summary>
        [Serializable]
        internal sealed class FinishedBuilder : FSharpFunc<Tuple<FSharpOption<double>, FSharpOption<OutcomeScores>, string[]>, JsonReader<Finished>>
        {
            /// <summary>
            /// Revision supplied when the closure is created; it goes first into every Finished
            /// this instance makes.
            /// </summary>
            public int revision;

            [DebuggerNonUserCode]
            internal FinishedBuilder(int revision)
            {
                this.revision = revision;
            }

            public override JsonReader<Finished> Invoke(Tuple<FSharpOption<double>, FSharpOption<OutcomeScores>, string[]> parts)
            {
                // Item3 and Item2 are pulled out in a different order than they are used, but the
                // Finished constructor still receives score, outcome scores, entries, matching
                // tuple positions 1, 2, 3.
                var score = parts.Item1;
                var entries = parts.Item3;
                var outcomeScores = parts.Item2;
                return AutoOpens.readJson.Return<Finished>(new Finished(revision, score, outcomeScores, entries));
            }
        }
        /// <summary>
        /// Pairs the id captured at construction with the parsed extra properties into an
        /// AlertChanges, using Return so no further field is read.
        /// </summary>
        [Serializable]
        internal sealed class AlertChangesBuilder : FSharpFunc<AlertExtraProperties, JsonReader<AlertChanges>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string id;

            [DebuggerNonUserCode]
            internal AlertChangesBuilder(string id)
            {
                this.id = id;
            }

            public override JsonReader<AlertChanges> Invoke(AlertExtraProperties extraProperties)
            {
                return AutoOpens.readJson.Return<AlertChanges>(new AlertChanges(id, extraProperties));
            }
        }
        /// <summary>
        /// Given an id read earlier, reads the "extra_properties" field with
        /// AlertExtraProperties.jsonReader and binds the result to a new AlertChangesBuilder
        /// holding that id.
        /// </summary>
        [Serializable]
        internal sealed class AlertChangesReader : FSharpFunc<string, JsonReader<AlertChanges>>
        {
            [DebuggerNonUserCode]
            internal AlertChangesReader()
            {
            }

            public override JsonReader<AlertChanges> Invoke(string id)
            {
                var builder = AutoOpens.readJson;
                var defaultProperties = (AlertExtraProperties)null;
                var field = new Tuple<string, AlertExtraProperties>("extra_properties", defaultProperties);
                var reader = AlertExtraProperties.jsonReader;
                return builder.Bind<AlertExtraProperties, AlertChanges>(JsonReader<AlertExtraProperties>.op_DotDivideBang(field, reader), new AlertChangesBuilder(id));
            }
        }
        /// <summary>
        /// Last link of the Emotion chain: it holds name, emoji, confidence and brandToneLabel from
        /// the earlier steps and, given brandToneDescription, returns the complete Emotion with
        /// Return.
        /// </summary>
        [Serializable]
        internal sealed class EmotionBuilder : FSharpFunc<FSharpOption<string>, JsonReader<Emotion>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string name;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string emoji;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double confidence;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<string> brandToneLabel;

            [DebuggerNonUserCode]
            internal EmotionBuilder(string name, string emoji, double confidence, FSharpOption<string> brandToneLabel)
            {
                this.name = name;
                this.emoji = emoji;
                this.confidence = confidence;
                this.brandToneLabel = brandToneLabel;
            }

            public override JsonReader<Emotion> Invoke(FSharpOption<string> brandToneDescription)
            {
                return AutoOpens.readJson.Return<Emotion>(new Emotion(name, emoji, confidence, brandToneLabel, brandToneDescription));
            }
        }
        /// <summary>
        /// Receives brandToneLabel, then reads the optional "brandToneDescription" string and hands
        /// it, with the three carried values, to a new EmotionBuilder.
        /// </summary>
        [Serializable]
        internal sealed class EmotionToneDescriptionReader : FSharpFunc<FSharpOption<string>, JsonReader<Emotion>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string name;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string emoji;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public double confidence;

            [DebuggerNonUserCode]
            internal EmotionToneDescriptionReader(string name, string emoji, double confidence)
            {
                this.name = name;
                this.emoji = emoji;
                this.confidence = confidence;
            }

            public override JsonReader<Emotion> Invoke(FSharpOption<string> brandToneLabel)
            {
                // optOptionField yields an FSharpOption<string>, so the description arrives as an
                // option, which EmotionBuilder stores unchanged.
                return AutoOpens.readJson.Bind<FSharpOption<string>, Emotion>(JsonR.optOptionField<string>("brandToneDescription", JsonR.@string), new EmotionBuilder(name, emoji, confidence, brandToneLabel));
            }
        }
        /// <summary>
        /// Receives confidence and reads the optional "brandToneLabel"; the label is read here and
        /// the description in the next closure, so the class names line up with the field each one
        /// reads, not the value it receives.
        /// </summary>
        [Serializable]
        internal sealed class EmotionToneLabelReader : FSharpFunc<double, JsonReader<Emotion>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string name;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string emoji;

            [DebuggerNonUserCode]
            internal EmotionToneLabelReader(string name, string emoji)
            {
                this.name = name;
                this.emoji = emoji;
            }

            public override JsonReader<Emotion> Invoke(double confidence)
            {
                return AutoOpens.readJson.Bind<FSharpOption<string>, Emotion>(JsonR.optOptionField<string>("brandToneLabel", JsonR.@string), new EmotionToneDescriptionReader(name, emoji, confidence));
            }
        }
        /// <summary>
        /// Receives emoji, reads "confidence" through JsonR.field with JsonR.float into a double,
        /// then continues with an EmotionToneLabelReader carrying name and emoji.
        /// </summary>
        [Serializable]
        internal sealed class EmotionConfidenceReader : FSharpFunc<string, JsonReader<Emotion>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string name;

            [DebuggerNonUserCode]
            internal EmotionConfidenceReader(string name)
            {
                this.name = name;
            }

            public override JsonReader<Emotion> Invoke(string emoji)
            {
                return AutoOpens.readJson.Bind<double, Emotion>(JsonR.@field<double>("confidence", JsonR.@float), new EmotionToneLabelReader(name, emoji));
            }
        }
        /// <summary>
        /// Entry of the Emotion chain for a name read earlier: reads "emoji" through JsonR.field
        /// and passes on to EmotionConfidenceReader. Fields are read in the fixed order emoji,
        /// confidence, brandToneLabel, brandToneDescription.
        /// </summary>
        [Serializable]
        internal sealed class EmotionEmojiReader : FSharpFunc<string, JsonReader<Emotion>>
        {
            [DebuggerNonUserCode]
            internal EmotionEmojiReader()
            {
            }

            public override JsonReader<Emotion> Invoke(string name)
            {
                return AutoOpens.readJson.Bind<string, Emotion>(JsonR.@field<string>("emoji", JsonR.@string), new EmotionConfidenceReader(name));
            }
        }
        [Serializable]
        internal sealed partial class EmotionListBuilder : FSharpFunc<FSharpOption<string>, JsonReader<Emotions>>
        {
            /// <summary>
            /// Captured list of Emotion values, hidden from debugger displays like the other
            /// captured fields in these closures.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpList<Emotion> _arg4;

            /// <summary>
            /// Captured optional bool held alongside _arg4.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<bool> _arg8;
        }
    }
}
