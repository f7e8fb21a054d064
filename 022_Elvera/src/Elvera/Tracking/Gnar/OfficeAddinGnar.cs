using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using OfficeAddin.Tracking;
using otp = System.Collections.Generic.KeyValuePair<string, Elvera.Json.JsonValue>;

namespace Elvera.Tracking.Gnar
{
    /// <summary>
    /// The add-in's Gnar events. Add-in events carry the loaded environment's pairs when it is
    /// known; measured ones (performance metrics) go by the lite channel, named "object-action"
    /// from their ObjectType and ActionType, with their times in milliseconds.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class OfficeAddinGnar
    {
        internal IGnarClient gnar;
        internal FSharpRef<FSharpOption<GnarAppLoadedEnvironment>> appLoadedEnvironment;

        public OfficeAddinGnar(IGnarClient gnar)
        {
            this.gnar = gnar;
            this.appLoadedEnvironment = new FSharpRef<FSharpOption<GnarAppLoadedEnvironment>>(null);
        }

        public void PerformanceMetricsRoundtrip(FSharpList<FSharpOption<otp>> values)
        {
            this.trackPerformanceMetrics(ObjectType.Roundtrip, ActionType.Measure, FSharpOption<FSharpList<otp>>.Some(ListModule.Collect(new OptionalPairToListConverter(), values)));
        }

        public void AuthInited(FSharpOption<TimeSpan> time)
        {
            this.trackPerformanceMetrics(ObjectType.Addin, ActionType.Init, elapsed(time));
        }

        public void CheckuserFinish(FSharpOption<TimeSpan> time)
        {
            this.trackPerformanceMetrics(ObjectType.User, ActionType.Check, elapsed(time));
        }

        public void InitSidebarControl(TimeSpan time)
        {
            this.trackPerformanceMetrics(ObjectType.SidebarControl, ActionType.Init, FSharpOption<FSharpList<otp>>.Some(new TaskPaneInitTimeJson().Invoke(time)));
        }

        public void AlertAddToDictionary(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.Alert, ActionType.AddToDictionary, elapsed(time)); }
        public void AlertApply(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.Alert, ActionType.Apply, elapsed(time)); }
        public void AlertFocus(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.Alert, ActionType.Focus, elapsed(time)); }
        public void AlertIgnore(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.Alert, ActionType.Ignore, elapsed(time)); }
        public void AlertShowNext(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.Alert, ActionType.ShowNext, elapsed(time)); }
        public void SubAlertShowNext(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.SubAlert, ActionType.ShowNext, elapsed(time)); }
        public void AlertShowPrev(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.Alert, ActionType.ShowPrev, elapsed(time)); }
        public void SubAlertShowPrev(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.SubAlert, ActionType.ShowPrev, elapsed(time)); }
        public void AlertUndo(TimeSpan time) { this.trackPerformanceMetrics(ObjectType.Alert, ActionType.Undo, elapsed(time)); }

        /// <summary>The times of the Enable-Elvera click in milliseconds: to the sidebar, from there to the end, and in all.</summary>
        public void EnableElveraClick(string toSidebar, string afterSidebar, string total)
        {
            FSharpList<Tuple<string, string>> times = ListModule.OfArray(new[]
            {
                Tuple.Create("toSidebar", toSidebar), Tuple.Create("afterSidebar", afterSidebar), Tuple.Create("total", total)
            });
            this.trackPerformanceMetrics(ObjectType.EnableElvera, ActionType.Click, FSharpOption<FSharpList<otp>>.Some(ListModule.Map(new TupleToPairConverter(), times)));
        }

        private static FSharpOption<FSharpList<otp>> elapsed(FSharpOption<TimeSpan> time)
        {
            return time == null ? null : FSharpOption<FSharpList<otp>>.Some(new ElapsedTimeJson().Invoke((int)time.Value.TotalMilliseconds));
        }

        private static FSharpOption<FSharpList<otp>> elapsed(TimeSpan time)
        {
            return elapsed(FSharpOption<TimeSpan>.Some(time));
        }

        private static string camel(object value)
        {
            string name = value.ToString();
            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        internal void trackAddin(string eventName, string action, FSharpOption<string> target, FSharpOption<string> objectId, FSharpOption<FSharpList<otp>> props)
        {
            this.gnar.Send(null, eventName, action, target, objectId, this.withEnvironment(props));
        }

        /// <summary>The event's properties followed by the loaded environment's, when it is known.</summary>
        private FSharpOption<JsonObject> withEnvironment(FSharpOption<FSharpList<otp>> props)
        {
            FSharpList<otp> environment = OptionModule.Fold(new AppendEnvironmentPairs(), FSharpList<otp>.Empty, this.appLoadedEnvironment.Value);
            FSharpList<otp> pairs = ListModule.Append(Operators.DefaultArg(props, FSharpList<otp>.Empty), environment);
            return FSharpOption<JsonObject>.Some(JsonObject.ofPairs(pairs));
        }

        internal void trackPerformanceMetrics(ObjectType objectType, ActionType actionType, FSharpOption<FSharpList<otp>> props)
        {
            FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s-%s"));
            string eventName = FSharpFunc<string, string>.InvokeFast(new StringPipelineCurry(format), camel(objectType), camel(actionType));
            this.gnar.SendLite(null, eventName, camel(actionType), null, null, this.withEnvironment(props));
        }

        internal void trackInstaller<T>(ObjectType objectType, ActionType actionType, FSharpOption<T> props) where T : IEnumerable<otp>
        {
            FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s-%s"));
            string eventName = FSharpFunc<string, string>.InvokeFast(new StringPipelineCurryAlt(format), camel(objectType), camel(actionType));
            this.gnar.Send(null, eventName, camel(actionType), null, null, OptionModule.Map(new PairsToJsonObject<T>(), props));
        }

        internal int localTimeToUnixTimeStamp(DateTime localTime)
        {
            return (int)(localTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        internal string toBrandTone(BrandToneLabel label)
        {
            return label.ToString();
        }
    }
}
