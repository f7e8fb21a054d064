/*
 * Supports a stats client that turns metrics into JSON and reports them with an HTTP GET. Metric
 * values are ordered and compared case by case, and float cases give NaN special treatment.
 * Metrics are grouped by tag into a JSON object whose members hold the values of each tag. Sending
 * is built from F# async pieces: SendStatsDelayed defers SendStatsAsync, which serializes the
 * metrics, issues the request and binds its result to SendResultHandler. The whole send is wrapped
 * in a try-with that logs any exception at debug level and completes with unit, and
 * SendAsTaskInvoker starts a client's send as a Task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Http;
using Elvera.Json;
using Elvera.Tracking.Statsc;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using SendResult = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>;

namespace OfficeAddin.Tracking
{
    internal static partial class MetricHelpers
    {
        /// <summary>
        /// Orders two metric values, using F#'s generic comparer as the fallback for float cases
        /// that involve NaN.
        /// </summary>
        internal static int CompareMetricValues(MetricValue @this, MetricValue obj, Unit unitVar)
        {
            return CompareMetricValuesWithComparer(LanguagePrimitives.GenericComparer, @this, obj, unitVar);
        }

        internal static int CompareMetricValuesWithComparer(IComparer comp, MetricValue @this, MetricValue objTemp, Unit unitVar)
        {
            switch (@this)
            {
                case MetricValue.Gauge gauge:
                    return CompareIntegers(gauge.Item, ((MetricValue.Gauge)objTemp).Item);
                case MetricValue.Histogram histogram:
                    return CompareFloats(comp, histogram.Item, ((MetricValue.Histogram)objTemp).Item);
                case MetricValue.Timer timer:
                    return CompareFloats(comp, timer.Item, ((MetricValue.Timer)objTemp).Item);
                case MetricValue.Set set:
                    return CompareIntegers(set.Item, ((MetricValue.Set)objTemp).Item);
                default:
                    return CompareIntegers(((MetricValue.Counter)@this).Item, ((MetricValue.Counter)objTemp).Item);
            }
        }

        /// <summary>
        /// Uses the same case dispatch and same-case requirement as the comparison. Float cases use
        /// FloatsEqual, so two NaN values count as equal, which plain == does not give.
        /// </summary>
        internal static bool MetricValuesEqual(MetricValue @this, MetricValue obj, Unit unitVar)
        {
            switch (@this)
            {
                case MetricValue.Gauge gauge:
                    return gauge.Item == ((MetricValue.Gauge)obj).Item;
                case MetricValue.Histogram histogram:
                    return FloatsEqual(histogram.Item, ((MetricValue.Histogram)obj).Item);
                case MetricValue.Timer timer:
                    return FloatsEqual(timer.Item, ((MetricValue.Timer)obj).Item);
                case MetricValue.Set set:
                    return set.Item == ((MetricValue.Set)obj).Item;
                default:
                    return ((MetricValue.Counter)@this).Item == ((MetricValue.Counter)obj).Item;
            }
        }

        private static int CompareIntegers(int left, int right)
        {
            if (left < right)
            {
                return -1;
            }
            return left > right ? 1 : 0;
        }

        /// <summary>
        /// Ordinary ordering settles every pair without NaN; for example, 1.5 against 2.0 returns
        /// -1 at the first test. Only when a NaN is involved do all three tests fail, and the
        /// result then comes from the generic comparer.
        /// </summary>
        private static int CompareFloats(IComparer comp, double left, double right)
        {
            if (left < right)
            {
                return -1;
            }
            if (left > right)
            {
                return 1;
            }
            if (left == right)
            {
                return 0;
            }
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, left, right);
        }

        /// <summary>
        /// NaN == NaN is false in IEEE arithmetic, so the second test makes NaN equal to itself.
        /// The values 0.0 and -0.0 are already equal by ==.
        /// </summary>
        private static bool FloatsEqual(double left, double right)
        {
            return left == right || (double.IsNaN(left) && double.IsNaN(right));
        }

        /// <summary>
        /// Groups metrics by tag, maps each group to its tag paired with a JSON array of the values
        /// from valueAsJsonValue, and builds a map-backed JSON object from the pairs. Counters
        /// tagged a, a and b with values 1, 2 and 3 become {"a":[1,2],"b":[3]}. Grouping makes the
        /// keys unique before OfSeq sees them, and empty input gives an empty object.
        /// </summary>
        internal static JsonValue MetricsToJsonValue(FSharpFunc<Metric, JsonValue> valueAsJsonValue, IEnumerable<Metric> metrics)
        {
            IEnumerable<Tuple<string, IEnumerable<Metric>>> groups = SeqModule.GroupBy<Metric, string>(new MetricNameSelector(), metrics);
            IEnumerable<Tuple<string, JsonValue>> pairs = SeqModule.Map<Tuple<string, IEnumerable<Metric>>, Tuple<string, JsonValue>>(new GroupToJsonArrayPair(valueAsJsonValue), groups);
            FSharpMap<string, JsonValue> map = MapModule.OfSeq<string, JsonValue>(pairs);
            return JsonValue.NewObject(JsonObject.NewJsonObject(map));
        }

        /// <summary>
        /// Logs the exception at debug level and returns an async that completes with unit, so a
        /// failed report is swallowed rather than rethrown.
        /// </summary>
        internal static FSharpAsync<Unit> LogSendFailure(StatscClient @this, Exception exception)
        {
            @this.log.DebugException("Failed to report stat", exception);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }

        internal sealed class MetricValueToJson : FSharpFunc<Metric, JsonValue>
        {
            /// <summary>
            /// Integer cases widen to long for JsonValue.NewInteger, while histogram and timer
            /// values stay doubles.
            /// </summary>
            public override JsonValue Invoke(Metric m)
            {
                switch (m.value)
                {
                    case MetricValue.Gauge gauge:
                        return JsonValue.NewInteger((long)gauge.Item);
                    case MetricValue.Histogram histogram:
                        return JsonValue.NewFloat(histogram.Item);
                    case MetricValue.Timer timer:
                        return JsonValue.NewFloat(timer.Item);
                    case MetricValue.Set set:
                        return JsonValue.NewInteger((long)set.Item);
                    default:
                        return JsonValue.NewInteger((long)((MetricValue.Counter)m.value).Item);
                }
            }
        }

        internal sealed class MetricTypeName : FSharpFunc<Metric, string>
        {
            /// <summary>
            /// Maps each case to a statsd type suffix: gauge g, histogram h, timer ms, set s, and
            /// anything else c.
            /// </summary>
            public override string Invoke(Metric m)
            {
                switch (m.value)
                {
                    case MetricValue.Gauge _:
                        return "g";
                    case MetricValue.Histogram _:
                        return "h";
                    case MetricValue.Timer _:
                        return "ms";
                    case MetricValue.Set _:
                        return "s";
                    default:
                        return "c";
                }
            }
        }

        internal sealed class GroupToJsonMapper : FSharpFunc<Tuple<string, IEnumerable<Metric>>, Tuple<string, JsonValue>>
        {
            public FSharpFunc<Metric, JsonValue> valueAsJsonValue;

            internal GroupToJsonMapper(FSharpFunc<Metric, JsonValue> valueAsJsonValue)
            {
                this.valueAsJsonValue = valueAsJsonValue;
            }

            /// <summary>
            /// Recurses into MetricsToJsonValue for the group, which groups again by the same tag.
            /// The group ("a", [1, 2]) therefore becomes ("a", {"a":[1,2]}), a nested object rather
            /// than a bare array.
            /// </summary>
            public override Tuple<string, JsonValue> Invoke(Tuple<string, IEnumerable<Metric>> group)
            {
                return new Tuple<string, JsonValue>(group.Item1, MetricsToJsonValue(valueAsJsonValue, group.Item2));
            }
        }

        internal sealed class GroupToJsonArrayPair : FSharpFunc<Tuple<string, IEnumerable<Metric>>, Tuple<string, JsonValue>>
        {
            public FSharpFunc<Metric, JsonValue> valueAsJsonValue;

            internal GroupToJsonArrayPair(FSharpFunc<Metric, JsonValue> valueAsJsonValue)
            {
                this.valueAsJsonValue = valueAsJsonValue;
            }

            /// <summary>
            /// Converts each metric in group order and materializes the result as a list, so the
            /// array holds concrete values.
            /// </summary>
            public override Tuple<string, JsonValue> Invoke(Tuple<string, IEnumerable<Metric>> group)
            {
                IEnumerable<JsonValue> values = SeqModule.Map<Metric, JsonValue>(valueAsJsonValue, group.Item2);
                return new Tuple<string, JsonValue>(group.Item1, JsonValue.NewArray(SeqModule.ToList<JsonValue>(values)));
            }
        }

        internal sealed class MetricNameSelector : FSharpFunc<Metric, string>
        {
            public override string Invoke(Metric m)
            {
                // The tag is the grouping key and becomes the JSON member name.
                return m.tag;
            }
        }

        internal static class NonEmptyCheck
        {
            /// <summary>
            /// Returns false for an empty list and true once at least one metric is present.
            /// </summary>
            internal static bool Invoke(IList<Metric> metrics)
            {
                return metrics.Count > 0;
            }
        }

        internal sealed class SendAsTaskInvoker
        {
            public StatscClient @this;

            /// <summary>
            /// Builds the client's send computation and starts it as a Task with no creation
            /// options and no cancellation token, so it cannot be cancelled from here.
            /// </summary>
            internal Task<Unit> Invoke(IList<Metric> metrics)
            {
                FSharpAsync<Unit> sending = this.@this.send(metrics);
                return FSharpAsync.StartAsTask<Unit>(sending, FSharpOption<TaskCreationOptions>.None, FSharpOption<CancellationToken>.None);
            }
        }

        internal sealed partial class SendResultHandler : FSharpFunc<SendResult, FSharpAsync<Unit>>
        {
            /// <summary>
            /// The client whose log receives the outcome.
            /// </summary>
            public StatscClient @this;
            /// <summary>
            /// The serialized payload, which is logged only on success.
            /// </summary>
            public string dataString;

            /// <summary>
            /// Only an Ok result with status 200 counts as success and is traced with the data
            /// sent. An Ok with any other status, such as 500, and an Error both fall through to
            /// the debug message, which prints the whole result with %A. Either way the async
            /// completes with unit.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(SendResult result)
            {
                if (result is SendResult.Ok ok && (int)ok.Item.StatusCode == 200)
                {
                    this.@this.log.Trace("Sent stats: {0}", dataString);
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }

                string message = ExtraTopLevelOperators.PrintFormatToString(
                    new PrintfFormat<FSharpFunc<SendResult, string>, Unit, string, string, SendResult>("Failed to report stat: %A"))
                    .Invoke(result);
                this.@this.log.Debug(message);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        internal sealed class BindAsyncSend : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<SendResult> computation;
            public FSharpFunc<SendResult, FSharpAsync<Unit>> binder;

            internal BindAsyncSend(FSharpAsync<SendResult> computation, FSharpFunc<SendResult, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Runs computation and passes its result to binder within the same async activation,
            /// like let! inside an async block.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, SendResult>(ctxt, computation, binder);
            }
        }

        internal sealed partial class SendStatsAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public StatscClient @this;
            public IEnumerable<Metric> metrics;

            /// <summary>
            /// Serializes the metrics into a statsd-shaped JSON string and appends it as the json
            /// query parameter of statsServerUrl. It then issues a GET with a 10000 ms (10 second)
            /// timeout. The string is kept for the handler so a success can be logged with the
            /// exact data sent.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                string dataString = JsonValue.serialize(Metric.AsStatsdJsonValue(metrics));
                FSharpAsync<SendResult> request = IHttpClientEx.Get(this.@this.http, new Uri(string.Concat(this.@this.statsServerUrl, "?json=", dataString)), TimeSpan.FromMilliseconds(10000));
                FSharpFunc<SendResult, FSharpAsync<Unit>> handler = new SendResultHandler(this.@this, dataString);
                return AsyncPrimitives.MakeAsync<Unit>(new BindAsyncSend(request, handler));
            }
        }

        internal sealed partial class LogSendFailureHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
        {
            public StatscClient @this;

            /// <summary>
            /// Always returns Some, so every exception from the wrapped computation is handled by
            /// LogSendFailure instead of being rethrown.
            /// </summary>
            public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception exception)
            {
                return FSharpOption<FSharpAsync<Unit>>.Some(LogSendFailure(this.@this, exception));
            }
        }

        internal sealed partial class TryWithSend : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public StatscClient @this;
            public FSharpAsync<Unit> computation;

            /// <summary>
            /// Wraps computation in a try-with, so failures from the HTTP call or from
            /// serialization end in LogSendFailure.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.TryWith<Unit>(ctxt, computation, new LogSendFailureHandler(this.@this));
            }
        }

        internal sealed partial class SendStatsDelayed : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public StatscClient @this;
            public IEnumerable<Metric> metrics;

            /// <summary>
            /// Delay holds back SendStatsAsync until the async is run, which keeps serialization
            /// and URI construction inside the try-with so their exceptions are caught too. Without
            /// it, those steps would throw as soon as this function is invoked.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsync<Unit> delayed = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new SendStatsAsync(this.@this, metrics));
                return AsyncPrimitives.MakeAsync<Unit>(new TryWithSend(this.@this, delayed));
            }
        }
    }

    internal static class Helpers2
    {
        internal static class Incrementer
        {
            /// <summary>
            /// Ignores key and returns count + 1; for example, a count of 4 becomes 5.
            /// </summary>
            internal static int Invoke(string key, int count)
            {
                return count + 1;
            }
        }
    }
}
