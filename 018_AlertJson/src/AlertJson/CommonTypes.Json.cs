/*
 * Builds an Alert from JSON through a chain of reader continuations, and provides curried closures
 * that pack parsed values into nested tuples. AlertFromFields takes one tuple of card values,
 * reads the optional "transformJson" field and passes everything to AlertReaderWithTransform. That
 * reads optional "labels" and passes on to AlertReaderWithLabels, which reads optional "subalerts"
 * and passes on to AlertReaderWithSubAlerts, which returns the Alert. Each step copies every value
 * gathered so far into the next closure's fields, so the three optional fields are always read in
 * that fixed order.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Elvera.Json;
using Elvera.Api.Data;
using static Elvera.Json.AutoOpens;

// ReSharper disable PossibleNullReferenceException

namespace AlertJson
{
    static partial class JsonReaderFactories
    {
        internal sealed partial class AlertSpanClosure : OptimizedClosures.FSharpFunc<string, string, string, string, Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>>
        {
            /// <summary>
            /// Packs the four arguments after the instance's Begin, End, HighlightBegin, Fourth and
            /// Details values. A Tuple holds at most seven direct items before its Rest slot, so
            /// eighth and ninth go into a nested pair. Example: Invoke("a","b","c","d") yields
            /// (Begin, End, HighlightBegin, Fourth, Details, "a", "b", ("c","d")).
            /// </summary>
            public override Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>> Invoke(string sixth, string seventh, string eighth, string ninth)
            {
                // The tuple is positional. Swapping two string arguments still compiles but moves
                // values into each other's slots.
                return new Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>(Begin, End, HighlightBegin, Fourth, Details, sixth, seventh, new Tuple<string, string>(eighth, ninth));
            }
        }

        /// <summary>
        /// First stage of a curried ten-argument tuple builder. As an OptimizedClosures
        /// five-argument function it can take its first five strings in one call, and it returns
        /// AlertFieldsApplied to take the remaining five.
        /// </summary>
        [Serializable]
        internal sealed class AlertFieldsClosure : OptimizedClosures.FSharpFunc<string, string, string, string, string, FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>>>
        {
            /// <summary>
            /// Holds no state; all captured values live in the AlertFieldsApplied it creates.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertFieldsClosure()
            {
            }

            /// <summary>
            /// Applying the first five arguments captures them and returns the second stage rather
            /// than a tuple, so nothing is built until all ten values have been supplied.
            /// </summary>
            [DebuggerNonUserCode]
            public override FSharpFunc<string, FSharpFunc<int, FSharpFunc<string[], FSharpFunc<string[], FSharpFunc<string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>>>>> Invoke(string id, string title, string explanation, string examples, string category)
            {
                // A new instance per call, so partial applications with different first arguments
                // share no state.
                return new AlertFieldsApplied(this, id, title, explanation, examples, category);
            }
        }

        /// <summary>
        /// Second stage of the ten-argument builder. It stores the first five strings and, once
        /// given the remaining five values, returns a tuple of the same type that AlertBuilderFunc
        /// takes as input.
        /// </summary>
        [Serializable]
        internal sealed class AlertFieldsApplied : OptimizedClosures.FSharpFunc<string, int, string[], string[], string, Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>>
        {
            /// <summary>
            /// Hidden from debugger variable views; holds the first-stage closure that created this
            /// instance.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AlertFieldsClosure Outer;
            /// <summary>
            /// Captured first-stage values, returned unchanged in tuple positions one to five.
            /// </summary>
            public string Id;
            public string Title;
            public string Explanation;
            public string Examples;
            public string Category;

            /// <summary>
            /// Only the first stage constructs this, passing itself and its five arguments.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertFieldsApplied(AlertFieldsClosure outer,
                string id,
                string title,
                string explanation,
                string examples,
                string category)
            {
                this.Outer = outer;
                this.Id = id;
                this.Title = title;
                this.Explanation = explanation;
                this.Examples = examples;
                this.Category = category;
            }

            public override Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>> Invoke(string pname, int sentenceNo, string[] replacements, string[] transforms, string todo)
            {
                // The sentence number is the only int and sits in slot seven. Every other direct
                // slot is a string, so misordering them compiles silently.
                return new Tuple<string, string, string, string, string,
                    string, int,
                    Tuple<string[], string[], string>>(Id, Title, Explanation, Examples, Category, pname, sentenceNo, new Tuple<string[], string[], string>(replacements, transforms, todo));
            }
        }

        /// <summary>
        /// First stage of a curried nine-argument builder: five arguments here, four in
        /// AlertCardApplied. Its final result has the same tuple type that AlertFromFields takes.
        /// </summary>
        [Serializable]
        internal sealed class AlertCardClosure : OptimizedClosures.FSharpFunc<string, string, bool, AlertExtraProperties, string, FSharpFunc<bool, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<CardLayout, Tuple<string, string, bool, AlertExtraProperties, string, bool, string, Tuple<bool, CardLayout>>>>>>>
        {
            /// <summary>
            /// Stateless; captured values are kept by the AlertCardApplied it returns.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertCardClosure()
            {
            }

            /// <summary>
            /// Captures id, title, updatable, extraProperties and next, and defers building the
            /// tuple until the four remaining values arrive.
            /// </summary>
            [DebuggerNonUserCode]
            public override FSharpFunc<bool, FSharpFunc<string, FSharpFunc<bool, FSharpFunc<CardLayout, Tuple<string, string, bool, AlertExtraProperties, string, bool, string, Tuple<bool, CardLayout>>>>>> Invoke(string id, string title, bool updatable, AlertExtraProperties extraProperties, string next)
            {
                // A fresh second stage per call keeps separate partial applications independent.
                AlertCardApplied w = new AlertCardApplied(this, id, title, updatable, extraProperties, next);
                return w;
            }
        }
        /// <summary>
        /// Second stage of the card builder, holding the five first-stage values until the last
        /// four arrive.
        /// </summary>
        [Serializable]
        internal sealed class AlertCardApplied : OptimizedClosures.FSharpFunc<bool, string, bool, CardLayout, Tuple<string, string, bool, AlertExtraProperties, string, bool, string, Tuple<bool, CardLayout>>>
        {
            /// <summary>
            /// Hidden from debugger views; points back to the first stage.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AlertCardClosure Outer;
            public string Id;
            public string Title;
            /// <summary>
            /// The first of two bool flags named updatable. This one lands in tuple slot three; the
            /// later argument goes into the nested Rest pair.
            /// </summary>
            public bool Updatable;
            public AlertExtraProperties ExtraProperties;
            public string Next;

            /// <summary>
            /// Built only by AlertCardClosure.Invoke.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertCardApplied(AlertCardClosure outer, string id, string title, bool updatable, AlertExtraProperties extraProperties, string next)
            {
                this.Outer = outer;
                this.Id = id;
                this.Title = title;
                this.Updatable = updatable;
                this.ExtraProperties = extraProperties;
                this.Next = next;
            }

            /// <summary>
            /// AlertFromFields reads a tuple of this type as text, highlightText, auto,
            /// extra_properties, next, free, impact, then (updatable, cardLayout). Positions, not
            /// names, carry the meaning, so in that layout the captured Id, Title and Updatable sit
            /// where text, highlightText and auto are read.
            /// </summary>
            public override Tuple<string, string, bool, AlertExtraProperties, string, bool, string, Tuple<bool, CardLayout>> Invoke(bool free, string impact, bool updatable, CardLayout cardLayout)
            {
                // Updatable is the captured field and updatable the parameter; C# tells them apart
                // only by case, so renaming either needs care.
                return new Tuple<string, string, bool, AlertExtraProperties, string, bool, string, Tuple<bool, CardLayout>>(Id, Title, Updatable, ExtraProperties, Next, free, impact, new Tuple<bool, CardLayout>(updatable, cardLayout));
            }
        }

        /// <summary>
        /// Final continuation of the reader chain. It holds every value read so far and, given the
        /// optional sub-alerts, returns a reader that just yields the finished Alert.
        /// </summary>
        [Serializable]
        internal sealed class AlertReaderWithSubAlerts : FSharpFunc<FSharpOption<SubAlert[]>, JsonReader<Alert>>
        {
            /// <summary>
            /// Each field is set once in the constructor and read only by Invoke.
            /// </summary>
            public string title;
            public string id;
            public FSharpOption<int> highlightEnd;
            public bool muted;
            public string[] transforms;
            public string todo;
            public int sentence_no;
            public string[] replacements;
            public string pname;
            public string pid;
            public string group;
            public string examples;
            public string categoryHuman;
            public string category;
            public bool updatable;
            public bool free;
            public AlertExtraProperties extra_properties;
            public CardLayout cardLayout;
            public bool auto;
            /// <summary>
            /// Result of the labels step, kept because the Alert constructor needs it next to the
            /// sub-alerts.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<string[]> labels;
            public FSharpOption<int> highlightBegin;
            public string highlightText;
            public FSharpOption<int> end;
            public string details;
            public FSharpOption<int> begin;
            public string impact;
            public string text;
            public string explanation;
            /// <summary>
            /// Result of the transformJson step, read two continuations earlier and passed along
            /// unchanged.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<TransformJson> transformJson;
            public string next;

            /// <summary>
            /// Takes values in the same order as the earlier closures in the chain. Many share a
            /// type (string or option int), so a swapped argument compiles but stores a value in
            /// the wrong field.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertReaderWithSubAlerts(string title, string id, FSharpOption<int> highlightEnd,
                FSharpOption<int> highlightBegin, string explanation, FSharpOption<int> end,
                string details, FSharpOption<int> begin, bool muted, string[] transforms, string todo,
                int sentence_no, string[] replacements, string pname, string pid, string group, string examples,
                string categoryHuman, string category, bool updatable, string text,
                string next, string impact, string highlightText, bool free,
                AlertExtraProperties extra_properties,
                CardLayout cardLayout, bool auto, FSharpOption<TransformJson> transformJson,
                FSharpOption<string[]> labels)
            {
                // Each assignment copies one parameter into its field. A missing line would leave
                // that field at its default, and the Alert would receive null, false or zero
                // there.
                this.title = title;
                this.id = id;
                this.highlightEnd = highlightEnd;
                this.highlightBegin = highlightBegin;
                this.explanation = explanation;
                this.end = end;
                this.details = details;
                this.begin = begin;
                this.muted = muted;
                this.transforms = transforms;
                this.todo = todo;
                this.sentence_no = sentence_no;
                this.replacements = replacements;
                this.pname = pname;
                this.pid = pid;
                this.group = group;
                this.examples = examples;
                this.categoryHuman = categoryHuman;
                this.category = category;
                this.updatable = updatable;
                this.text = text;
                this.next = next;
                this.impact = impact;
                this.highlightText = highlightText;
                this.free = free;
                this.extra_properties = extra_properties;
                this.cardLayout = cardLayout;
                this.auto = auto;
                this.transformJson = transformJson;
                this.labels = labels;
            }

            /// <summary>
            /// The sub-alerts come from the "subalerts" field read by AlertReaderWithLabels. This
            /// is the only place in the chain that constructs the Alert.
            /// </summary>
            public override JsonReader<Alert> Invoke(FSharpOption<SubAlert[]> subAlerts)
            {
                // Alert's parameter order differs from this class's field order: begin comes first
                // and muted last. A change to either side must be checked position by position.
                return readJson.Return<Alert>(new Alert(begin, end, highlightBegin, highlightEnd,
                    id, title, explanation, details, examples, category, categoryHuman, group, pid,
                    pname, sentence_no, replacements, transformJson, labels, subAlerts, transforms, todo,
                    text, highlightText, auto, extra_properties, next, free,
                    impact, updatable, cardLayout, muted));
            }
        }

        /// <summary>
        /// Third link of the chain. Given the parsed labels, it reads the optional "subalerts"
        /// array and continues with AlertReaderWithSubAlerts.
        /// </summary>
        [Serializable]
        internal sealed class AlertReaderWithLabels : FSharpFunc<FSharpOption<string[]>, JsonReader<Alert>>
        {
            public string title;
            public string id;
            public FSharpOption<int> highlightEnd;
            public bool muted;
            public string[] transforms;
            public string todo;
            public int sentence_no;
            public string[] replacements;
            public string pname;
            public string pid;
            public string group;
            public string examples;
            public string categoryHuman;
            public string category;
            public bool updatable;
            public bool free;
            public AlertExtraProperties extra_properties;
            public CardLayout cardLayout;
            public bool auto;
            public FSharpOption<int> highlightBegin;
            public string highlightText;
            public FSharpOption<int> end;
            public string details;
            public FSharpOption<int> begin;
            public string impact;
            public string text;
            public string explanation;
            public string next;
            /// <summary>
            /// Result of the transformJson step, passed through unchanged.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<TransformJson> transformJson;

            /// <summary>
            /// Same value list as the AlertReaderWithSubAlerts constructor, minus labels, which
            /// arrives later as the Invoke argument.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertReaderWithLabels(string title, string id, FSharpOption<int> highlightEnd,
                FSharpOption<int> highlightBegin, string explanation, FSharpOption<int> end,
                string details, FSharpOption<int> begin, bool muted, string[] transforms, string todo,
                int sentence_no, string[] replacements, string pname, string pid, string group, string examples,
                string categoryHuman, string category, bool updatable, string text,
                string next, string impact, string highlightText, bool free,
                AlertExtraProperties extra_properties,
                CardLayout cardLayout, bool auto, FSharpOption<TransformJson> transformJson)
            {
                // A missed assignment here would pass a default value down to the final Alert.
                this.title = title;
                this.id = id;
                this.highlightEnd = highlightEnd;
                this.highlightBegin = highlightBegin;
                this.explanation = explanation;
                this.end = end;
                this.details = details;
                this.begin = begin;
                this.muted = muted;
                this.transforms = transforms;
                this.todo = todo;
                this.sentence_no = sentence_no;
                this.replacements = replacements;
                this.pname = pname;
                this.pid = pid;
                this.group = group;
                this.examples = examples;
                this.categoryHuman = categoryHuman;
                this.category = category;
                this.updatable = updatable;
                this.text = text;
                this.next = next;
                this.impact = impact;
                this.highlightText = highlightText;
                this.free = free;
                this.extra_properties = extra_properties;
                this.cardLayout = cardLayout;
                this.auto = auto;
                this.transformJson = transformJson;
            }

            /// <summary>
            /// Bind runs the sub-alert reader first and then calls the continuation with its
            /// result, so "subalerts" is read after "labels".
            /// </summary>
            public override JsonReader<Alert> Invoke(FSharpOption<string[]> labels)
            {
                // Each element is parsed with SubAlert.jsonReader through arrayOf. labels is
                // copied into the new closure so that it reaches the final step.
                return readJson.Bind(
                    JsonR.optOptionField("subalerts", JsonR.arrayOf<SubAlert>(SubAlert.jsonReader)),
                    new AlertReaderWithSubAlerts(title, id, highlightEnd, highlightBegin, explanation, end, details, begin, muted,
                        transforms, todo, sentence_no, replacements, pname, pid, group, examples, categoryHuman,
                        category, updatable,
                        text, next, impact, highlightText, free, extra_properties, cardLayout, auto,
                        transformJson, labels));
            }
        }

        /// <summary>
        /// Second link of the chain. Given the parsed transformJson, it reads the optional "labels"
        /// field as an array of strings and continues with AlertReaderWithLabels.
        /// </summary>
        [Serializable]
        internal sealed class AlertReaderWithTransform : FSharpFunc<FSharpOption<TransformJson>, JsonReader<Alert>>
        {
            public string title;
            public string id;
            public FSharpOption<int> highlightEnd;
            public bool muted;
            public string[] transforms;
            public string todo;
            public int sentence_no;
            public string[] replacements;
            public string pname;
            public string pid;
            public string group;
            public string examples;
            public string categoryHuman;
            public string category;
            public bool updatable;
            public bool free;
            public AlertExtraProperties extra_properties;
            public CardLayout cardLayout;
            public bool auto;
            public FSharpOption<int> highlightBegin;
            public string highlightText;
            public FSharpOption<int> end;
            public string details;
            public FSharpOption<int> begin;
            public string impact;
            public string text;
            public string explanation;
            public string next;

            /// <summary>
            /// Same value list as the AlertReaderWithLabels constructor, minus transformJson, which
            /// arrives as the Invoke argument.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertReaderWithTransform(string title, string id, FSharpOption<int> highlightEnd,
                FSharpOption<int> highlightBegin, string explanation, FSharpOption<int> end,
                string details, FSharpOption<int> begin, bool muted, string[] transforms, string todo,
                int sentence_no, string[] replacements, string pname, string pid, string group, string examples,
                string categoryHuman, string category, bool updatable, string text,
                string next, string impact, string highlightText, bool free,
                AlertExtraProperties extra_properties,
                CardLayout cardLayout, bool auto)
            {
                this.title = title;
                this.id = id;
                this.highlightEnd = highlightEnd;
                this.highlightBegin = highlightBegin;
                this.explanation = explanation;
                this.end = end;
                this.details = details;
                this.begin = begin;
                this.muted = muted;
                this.transforms = transforms;
                this.todo = todo;
                this.sentence_no = sentence_no;
                this.replacements = replacements;
                this.pname = pname;
                this.pid = pid;
                this.group = group;
                this.examples = examples;
                this.categoryHuman = categoryHuman;
                this.category = category;
                this.updatable = updatable;
                this.text = text;
                this.next = next;
                this.impact = impact;
                this.highlightText = highlightText;
                this.free = free;
                this.extra_properties = extra_properties;
                this.cardLayout = cardLayout;
                this.auto = auto;
            }

            /// <summary>
            /// The transformJson option is captured here along with everything else. Adding a new
            /// Alert value means threading it through this constructor and each later one.
            /// </summary>
            public override JsonReader<Alert> Invoke(FSharpOption<TransformJson> transformJson)
            {
                // JsonR.@string is the element reader; the @ prefix is needed because string is a
                // C# keyword.
                return readJson.Bind(JsonR.optOptionField("labels", JsonR.arrayOf(JsonR.@string)),
                    new AlertReaderWithLabels(title, id, highlightEnd, highlightBegin, explanation, end, details, begin, muted, transforms,
                        todo, sentence_no, replacements, pname, pid,
                        group, examples, categoryHuman, category, updatable, text, next, impact,
                        highlightText, free, extra_properties, cardLayout, auto, transformJson));
            }
        }

        /// <summary>
        /// First link of the reader chain. It holds nineteen values gathered earlier and takes one
        /// card tuple, whose nine values it unpacks before reading "transformJson".
        /// </summary>
        [Serializable]
        internal sealed class AlertFromFields : FSharpFunc<Tuple<string, string, bool, AlertExtraProperties, string, bool, string, Tuple<bool, CardLayout>>, JsonReader<Alert>>
        {
            public string title;
            public string id;
            public FSharpOption<int> highlightEnd;
            public bool muted;
            public string[] transforms;
            public string todo;
            public int sentence_no;
            public string[] replacements;
            public string pname;
            public string pid;
            public string group;
            public string examples;
            public string categoryHuman;
            public string category;
            public FSharpOption<int> highlightBegin;
            public FSharpOption<int> end;
            public string details;
            public FSharpOption<int> begin;
            public string explanation;

            /// <summary>
            /// Built with nineteen values. The nine card values are not passed here because they
            /// arrive together as the Invoke tuple.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertFromFields(string title, string id, FSharpOption<int> highlightEnd,
                FSharpOption<int> highlightBegin, string explanation, FSharpOption<int> end,
                string details, FSharpOption<int> begin, bool muted, string[] transforms, string todo,
                int sentence_no, string[] replacements, string pname, string pid, string group, string examples,
                string categoryHuman, string category)
            {
                // Assignment order does not matter, but every parameter must reach its own field
                // before Invoke copies them on.
                this.title = title;
                this.id = id;
                this.highlightEnd = highlightEnd;
                this.highlightBegin = highlightBegin;
                this.explanation = explanation;
                this.end = end;
                this.details = details;
                this.begin = begin;
                this.muted = muted;
                this.transforms = transforms;
                this.todo = todo;
                this.sentence_no = sentence_no;
                this.replacements = replacements;
                this.pname = pname;
                this.pid = pid;
                this.group = group;
                this.examples = examples;
                this.categoryHuman = categoryHuman;
                this.category = category;
            }

            /// <summary>
            /// Unpacks by position: Item1 text, Item2 highlightText, Item3 auto, Item4
            /// extra_properties, Item5 next, Item6 free, Item7 impact, then updatable and
            /// cardLayout from the nested Rest pair.
            /// </summary>
            public override JsonReader<Alert> Invoke(Tuple<string, string, bool, AlertExtraProperties, string, bool, string, Tuple<bool, CardLayout>> fields)
            {
                // Rest holds the eighth and ninth values because a Tuple has only seven direct
                // items.
                bool updatable = fields.Rest.Item1;
                string text = fields.Item1;
                string next = fields.Item5;
                string impact = fields.Item7;
                string highlightText = fields.Item2;
                bool free = fields.Item6;
                AlertExtraProperties extra_properties = fields.Item4;
                CardLayout cardLayout = fields.Rest.Item2;
                bool auto = fields.Item3;

                // Reads the optional "transformJson" field with TransformJson.jsonReader, then
                // passes all twenty-eight values to AlertReaderWithTransform.
                return readJson.Bind(JsonR.optOptionField("transformJson", TransformJson.jsonReader),
                    new AlertReaderWithTransform(title, id, highlightEnd, highlightBegin, explanation, end, details, begin, muted,
                        transforms, todo, sentence_no, replacements, pname, pid,
                        group, examples, categoryHuman, category, updatable, text, next, impact,
                        highlightText, free, extra_properties, cardLayout, auto));
            }
        }

        [Serializable]
        internal sealed partial class AlertBuilderFunc : FSharpFunc<Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>, JsonReader<Alert>>
        {
            /// <summary>
            /// Captures nine values for an Alert. Its input is a tuple of the same type that
            /// AlertFieldsApplied returns.
            /// </summary>
            public string title;
            public string id;
            public FSharpOption<int> highlightEnd;
            public bool muted;
            public FSharpOption<int> highlightBegin;
            public string details;
            public FSharpOption<int> end;
            public string explanation;
            public FSharpOption<int> begin;

            /// <summary>
            /// Takes nine values in the same order as the first nine constructor parameters of
            /// AlertFromFields.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertBuilderFunc(string title, string id, FSharpOption<int> highlightEnd,
                FSharpOption<int> highlightBegin, string explanation, FSharpOption<int> end,
                string details, FSharpOption<int> begin, bool muted)
            {
                // Plain copies into fields; a skipped line would leave that field null, false or
                // None.
                this.title = title;
                this.id = id;
                this.highlightEnd = highlightEnd;
                this.highlightBegin = highlightBegin;
                this.explanation = explanation;
                this.end = end;
                this.details = details;
                this.begin = begin;
                this.muted = muted;
            }
        }
    }
}
