/*
 * Builds a JsonReader<Alert> in two stages: an applicative chain reads nine card properties into a
 * CardFields tuple, then a bind passes that tuple to AlertFromFields, along with values unpacked
 * from the incoming field tuple and values held on the instance. AlertReader is a serializable
 * function type from option and string values to such a reader.
 */
using System;
using Elvera.Api.Data;
using Elvera.Json;
using Microsoft.FSharp.Core;
using CardFields = System.Tuple<string, string, bool, Elvera.Api.Data.AlertExtraProperties, string, bool, string, System.Tuple<bool, Elvera.Api.Data.CardLayout>>;

namespace AlertJson {
    internal static partial class JsonReaderFactories {
        internal sealed partial class AlertBuilderFunc : FSharpFunc<Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>>, JsonReader<Alert>> {
            public override JsonReader<Alert> Invoke(Tuple<string, string, string, string, string, string, int, Tuple<string[], string[], string>> fields) {
                // The incoming tuple has seven direct items plus a nested Rest tuple holding two
                // string arrays and a string, and each value is copied to a local so
                // AlertFromFields can capture it.
                var rest2 = fields.Rest.Item2;
                var rest3 = fields.Rest.Item3;
                var item7 = fields.Item7;
                var rest1 = fields.Rest.Item1;
                var item6 = fields.Item6;
                var item5 = fields.Item5;
                var item4 = fields.Item4;
                var item1 = fields.Item1;
                var item3 = fields.Item3;
                var item2 = fields.Item2;

                var builder = AutoOpens.readJson;
                // Map seeds the chain with AlertCardClosure over "text", and each Apply adds one
                // more property, so this order must match CardFields: text, highlightText, auto,
                // extra_properties, next, free, impact, updatable, cardLayout.
                var withText = Map(new AlertCardClosure(), Field<string>("text", null, JsonR.@string));
                var withHighlightText = Apply(withText, Field<string>("highlightText", null, JsonR.@string));
                var withAuto = Apply(withHighlightText, Field("auto", false, JsonR.@bool));
                var withExtraProperties = Apply(withAuto, Field<AlertExtraProperties>("extra_properties", null, AlertExtraProperties.jsonReader));
                var withNext = Apply(withExtraProperties, Field<string>("next", null, JsonR.Weak.@string));
                var withFree = Apply(withNext, Field("free", false, JsonR.@bool));
                // impact and cardLayout go through JsonR.@field rather than the Field helper, so
                // no fallback value is given for them.
                var withImpact = Apply(withFree, JsonR.@field<string>("impact", JsonR.@string));
                var withUpdatable = Apply(withImpact, Field("updatable", false, JsonR.@bool));
                var withCardLayout = Apply(withUpdatable, JsonR.@field<CardLayout>("cardLayout", CardLayout.jsonReader));

                // Bind runs the card reader first, then hands its CardFields result to
                // AlertFromFields, and the argument order here must match that closure's
                // constructor.
                return builder.Bind<CardFields, Alert>(withCardLayout, new AlertFromFields(this.title, this.id, this.highlightEnd, this.highlightBegin, this.explanation, this.end, this.details, this.begin, this.muted, rest2, rest3, item7, rest1, item6, item5, item4, item1, item3, item2));
            }

            /// <summary>
            /// Pairs a property name with the value used when it is absent, for example "auto"
            /// falling back to false, and joins that pair with the reader.
            /// </summary>
            private static JsonReader<T> Field<T>(string name, T fallback, JsonReader<T> reader) {
                return JsonReader<T>.op_DotDivideBang(new Tuple<string, T>(name, fallback), reader);
            }

            private static JsonReader<TResult> Map<TArg, TResult>(FSharpFunc<TArg, TResult> func, JsonReader<TArg> reader) {
                return JsonReader<TArg>.op_LessBangGreater<TArg, TResult>(func, reader);
            }

            /// <summary>
            /// Combines a reader of a function with a reader of its argument, which is how each
            /// step adds one property to the chain.
            /// </summary>
            private static JsonReader<TResult> Apply<TArg, TResult>(JsonReader<FSharpFunc<TArg, TResult>> func, JsonReader<TArg> reader) {
                return JsonReader<FSharpFunc<TArg, TResult>>.op_LessMultiplyGreater<TArg, TResult>(func, reader);
            }
        }

        [Serializable]
        internal sealed partial class AlertReader : FSharpFunc<Tuple<FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, FSharpOption<int>, string, string, string, Tuple<string, string>>, JsonReader<Alert>> {
            internal AlertReader() { }
        }
    }
}
