using System;
using System.Collections.Generic;
using System.Diagnostics;
using Elvera.Api.Data;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AlertJson
{
    /// <summary>The first steps of the messages' readers, which the closures of the later steps continue.</summary>
    internal static partial class JsonReaderFactories
    {
        private static JsonReader<b> map<a, b>(FSharpFunc<a, b> f, JsonReader<a> reader) => JsonReader<a>.op_LessBangGreater(f, reader);

        private static JsonReader<b> apply<a, b>(JsonReader<FSharpFunc<a, b>> f, JsonReader<a> reader) => JsonReader<FSharpFunc<a, b>>.op_LessMultiplyGreater(f, reader);

        private static JsonReader<T> orDefault<T>(string name, T defaultValue, JsonReader<T> reader) => JsonReader<T>.op_DotDivideBang(new Tuple<string, T>(name, defaultValue), reader);

        /// <summary>An alert's place ("begin", "end", "highlightBegin", "highlightEnd"), "id", "title", "explanation", "details" and "muted".</summary>
        internal static JsonReader<Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>> alertHeadReader =>
            apply(apply(apply(apply(apply(apply(apply(apply(map(
                new AlertSpanParser(),
                JsonR.optOptionField("begin", JsonR.@int)),
                JsonR.optOptionField("end", JsonR.@int)),
                JsonR.optOptionField("highlightBegin", JsonR.@int)),
                JsonR.optOptionField("highlightEnd", JsonR.@int)),
                JsonR.@field("id", JsonR.Weak.@string)),
                orDefault<string>("title", null, JsonR.@string)),
                orDefault<string>("explanation", null, JsonR.@string)),
                orDefault<string>("details", null, JsonR.@string)),
                orDefault("muted", "", JsonR.Weak.@string));

        /// <summary>The plain fields of "extra_properties": "url", "priority", the source, the card's flags and the progress.</summary>
        internal static JsonReader<Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>>> extraPropertiesHeadReader =>
            JsonReader<Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>>>.NewJsonReader(
                FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>>, JsonError>>.FromConverter(json =>
                {
                    try
                    {
                        return Elvera.Batteries.Errors.Result<Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>>, JsonError>.NewOk(
                            new Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>>(
                                read(json, orDefault<string>("url", null, JsonR.@string)),
                                read(json, orDefault("priority", 0, JsonR.Weak.@int)),
                                read(json, orDefault<string>("source_title", null, JsonR.@string)),
                                read(json, orDefault<string>("source_url", null, JsonR.@string)),
                                read(json, orDefault("show_title", false, JsonR.Weak.@bool)),
                                read(json, orDefault("did_you_mean", false, JsonR.Weak.@bool)),
                                read(json, orDefault("free_premium", false, JsonR.Weak.@bool)),
                                new Tuple<int, FSharpOption<double>, string>(
                                    read(json, orDefault("percent", 0, JsonR.Weak.@int)),
                                    read(json, JsonR.optOptionField("progress", JsonR.@float)),
                                    read(json, orDefault<string>("progressMessage", null, JsonR.@string)))));
                    }
                    catch (FieldException e)
                    {
                        return Elvera.Batteries.Errors.Result<Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>>, JsonError>.NewError(e.Error);
                    }
                }));

        private sealed class FieldException : Exception
        {
            internal readonly JsonError Error;

            internal FieldException(JsonError error)
            {
                this.Error = error;
            }
        }

        private static T read<T>(JsonValue json, JsonReader<T> reader)
        {
            Elvera.Batteries.Errors.Result<T, JsonError> result = reader.Item.Invoke(json);
            if (result is Elvera.Batteries.Errors.Result<T, JsonError>.Error failed)
                throw new FieldException(failed.Item);
            return ((Elvera.Batteries.Errors.Result<T, JsonError>.Ok)result).Item;
        }

        /// <summary>The rest of "extra_properties", curried, as the tuple that AlertExtraPropertiesBuilder finishes.</summary>
        [Serializable]
        internal sealed class AlertExtraPropertiesSeed : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, FSharpFunc<FSharpOption<bool>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>>>>>>>
        {
            public override FSharpFunc<string, FSharpFunc<string, FSharpFunc<FSharpOption<bool>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>>>>>> Invoke(string apa)
            {
                return FSharpFunc<string, FSharpFunc<string, FSharpFunc<FSharpOption<bool>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>>>>>>.FromConverter(chicago =>
                    FSharpFunc<string, FSharpFunc<FSharpOption<bool>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>>>>>.FromConverter(mla =>
                    FSharpFunc<FSharpOption<bool>, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>>>>.FromConverter(addToDict =>
                    FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>>>.FromConverter(companyName =>
                    FSharpFunc<FSharpOption<string>, FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>>.FromConverter(logoUrl =>
                    FSharpFunc<bool, FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>>.FromConverter(emogenie =>
                    FSharpFunc<FSharpOption<bool>, Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>>.FromConverter(fullSentenceRewrite =>
                        new Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>(apa, chicago, mla, addToDict, companyName, logoUrl, emogenie, new Tuple<FSharpOption<bool>>(fullSentenceRewrite)))))))));
            }
        }

        [Serializable]
        internal sealed class AlertExtraPropertiesBuilder : FSharpFunc<Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>>, JsonReader<AlertExtraProperties>>
        {
            public string source_url;
            public string url;
            public bool show_title;
            public string source_title;
            public string progressMessage;
            public FSharpOption<double> progress;
            public int percent;
            public int priority;
            public bool free_premium;
            public bool did_you_mean;

            [DebuggerNonUserCode]
            internal AlertExtraPropertiesBuilder(string source_url, string url, bool show_title, string source_title, string progressMessage, FSharpOption<double> progress, int percent, int priority, bool free_premium, bool did_you_mean)
            {
                this.source_url = source_url;
                this.url = url;
                this.show_title = show_title;
                this.source_title = source_title;
                this.progressMessage = progressMessage;
                this.progress = progress;
                this.percent = percent;
                this.priority = priority;
                this.free_premium = free_premium;
                this.did_you_mean = did_you_mean;
            }

            public override JsonReader<AlertExtraProperties> Invoke(Tuple<string, string, string, FSharpOption<bool>, FSharpOption<string>, FSharpOption<string>, bool, Tuple<FSharpOption<bool>>> rest)
            {
                // "enhancement" marks an alert that enhances the text rather than mending it.
                return AutoOpens.readJson.Bind(orDefault("enhancement", false, JsonR.@bool),
                    FSharpFunc<bool, JsonReader<AlertExtraProperties>>.FromConverter(enhancement => AutoOpens.readJson.Return(new AlertExtraProperties(url, priority, source_title, source_url, show_title, did_you_mean, free_premium, percent, progress, progressMessage,
                    rest.Item1, rest.Item2, rest.Item3, rest.Item4, rest.Item5, rest.Item6, rest.Item7, rest.Rest.Item1, enhancement))));
            }
        }

        /// <summary>A "remove" message: the alert's "id", its "position" and the "hint" why.</summary>
        internal static JsonReader<Removed> removedReader =>
            AutoOpens.readJson.Bind(apply(apply(map(new RemovedTupleFactory(),
                JsonR.@field("id", JsonR.Weak.@string)),
                JsonR.optOptionField("position", JsonR.Weak.@int)),
                JsonR.optOptionField("hint", AlertRemovedHint.jsonReader)), new RemovedReader());

        internal static JsonReader<WordMeaning> wordMeaningReader =>
            apply(map(FSharpFunc<string, FSharpFunc<string[], WordMeaning>>.FromConverter(meaning => FSharpFunc<string[], WordMeaning>.FromConverter(synonyms => new WordMeaning(meaning, synonyms))),
                JsonR.@field("meaning", JsonR.@string)),
                orDefault("synonyms", new string[0], JsonR.arrayOf(JsonR.@string)));

        internal static JsonReader<MutedCategory> mutedCategoryReader =>
            AutoOpens.readJson.Bind(apply(apply(map(new MuteTupleFactory(),
                JsonR.@field("userMuteCategory", JsonR.@string)),
                orDefault<string>("userMuteCategoryDescription", null, JsonR.@string)),
                orDefault("userMuteScope", MuteScope.Global, MuteScope.jsonReader)), new MutedCategoryReader());

        /// <summary>A "finished" message: its "rev", "score", "outcomeScores" and "dialects".</summary>
        internal static JsonReader<Finished> finishedReader =>
            AutoOpens.readJson.Bind(JsonR.@field("rev", JsonR.Weak.@int), FSharpFunc<int, JsonReader<Finished>>.FromConverter(revision =>
                AutoOpens.readJson.Bind(apply(apply(map(new OutcomesTupleBuilder(),
                    JsonR.optOptionField("score", JsonR.@float)),
                    JsonR.optOptionField("outcomeScores", OutcomeScores.jsonReader)),
                    orDefault("dialects", new string[0], JsonR.arrayOf(JsonR.@string))), new FinishedBuilder(revision))));

        internal static JsonReader<Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>> userInputsFieldsReader =>
            apply(apply(apply(map(new StringOptionQuadTupler(),
                JsonR.optOptionField("nativeLanguage", JsonR.@string)),
                JsonR.optOptionField("dialect", JsonR.@string)),
                JsonR.optOptionField("quotationType", JsonR.@string)),
                JsonR.optOptionField("spaceType", JsonR.@string));

        /// <summary>The inputs as the job form sends them: each that is set, by its case name.</summary>
        internal static JsonValue userInputsToJson(UserInputs inputs)
        {
            return JsonValue.ofOptPairs(new[]
            {
                inputPair("nativeLanguage", OptionToStringOrNull(inputs.NativeLanguage)),
                inputPair("dialect", OptionToStringOrNull(inputs.Dialect)),
                inputPair("quotationType", OptionToStringOrNull(inputs.QuotationType)),
                inputPair("spaceType", OptionToStringOrNull(inputs.SpaceType))
            });
        }

        private static FSharpOption<KeyValuePair<string, JsonValue>> inputPair(string name, string value)
        {
            return value == null ? null : FSharpOption<KeyValuePair<string, JsonValue>>.Some(new KeyValuePair<string, JsonValue>(name, JsonValue.NewString(value)));
        }

        /// <summary>A turnaround option: its "type", "label", whether it is "available", its "price" and "pricePerWord".</summary>
        internal static JsonReader<Tuple<string, string, bool, double, double>> turnaroundOptionFieldsReader =>
            apply(apply(apply(apply(map(new TurnaroundTupleFactory(),
                JsonR.@field("type", JsonR.@string)),
                orDefault<string>("label", null, JsonR.@string)),
                orDefault("available", true, JsonR.Weak.@bool)),
                JsonR.@field("price", JsonR.@float)),
                orDefault("pricePerWord", 0.0, JsonR.@float));

        /// <summary>The options in the places of their types; an option of a type that stands twice is the first one.</summary>
        internal static TurnaroundOptionsList turnaroundOptionsFromList(FSharpList<FSharpOption<TurnaroundOption>> options)
        {
            FSharpList<TurnaroundOption> present = ListModule.Choose(new OptionIdentity(), options);
            return new TurnaroundOptionsList(
                TryFindTurnaroundOption(present, TurnaroundOptionType.Instant),
                TryFindTurnaroundOption(present, TurnaroundOptionType.ThreeHours),
                TryFindTurnaroundOption(present, TurnaroundOptionType.SixHours),
                TryFindTurnaroundOption(present, TurnaroundOptionType.TwentyFourHours),
                TryFindTurnaroundOption(present, TurnaroundOptionType.ThreeDays));
        }

        /// <summary>An option that cannot be read (of an unknown type) stands as None and does not fail the list.</summary>
        private static JsonReader<FSharpOption<TurnaroundOption>> optionalTurnaroundOption =>
            JsonReader<FSharpOption<TurnaroundOption>>.NewJsonReader(FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FSharpOption<TurnaroundOption>, JsonError>>.FromConverter(json =>
                Elvera.Batteries.Errors.Result<FSharpOption<TurnaroundOption>, JsonError>.NewOk(ToOption(TurnaroundOption.jsonReader.Item.Invoke(json)))));

        /// <summary>The answer to a word count: "words", "priceOfferId", "options", "clarityOptions" and "userInputs".</summary>
        internal static JsonReader<Tuple<int, string, FSharpList<FSharpOption<TurnaroundOption>>, FSharpList<FSharpOption<TurnaroundOption>>, UserInputs>> turnaroundResponseFieldsReader =>
            apply(apply(apply(apply(map(new TurnaroundOptionsTupler(),
                JsonR.@field("words", JsonR.Weak.@int)),
                JsonR.@field("priceOfferId", JsonR.Weak.@string)),
                orDefault("options", FSharpList<FSharpOption<TurnaroundOption>>.Empty, JsonR.listOf(optionalTurnaroundOption))),
                orDefault("clarityOptions", FSharpList<FSharpOption<TurnaroundOption>>.Empty, JsonR.listOf(optionalTurnaroundOption))),
                orDefault("userInputs", new UserInputs(null, null, null, null), UserInputs.jsonReader));

        internal static JsonReader<Tuple<string, FSharpOption<DateTime>, FSharpOption<DateTime>>> createJobFieldsReader =>
            apply(apply(map(new JobDateOptionsTupler(),
                JsonR.@field("status", JsonR.@string)),
                JsonR.optOptionField("estimatedDate", JsonR.dateTime)),
                JsonR.optOptionField("dueDate", JsonR.dateTime));

        private static FSharpOption<T> ToOption<T>(Elvera.Batteries.Errors.Result<T, JsonError> result)
        {
            return result is Elvera.Batteries.Errors.Result<T, JsonError>.Ok ok ? FSharpOption<T>.Some(ok.Item) : null;
        }
    }
}
