using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.Batteries.Errors;
using Elvera.Tracking.Gnar;
using Elvera.Tracking.Statsc;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using otp = System.Collections.Generic.KeyValuePair<string, Elvera.Json.JsonValue>;

namespace Elvera.Tracking
{
    /// <summary>
    /// How long the add-in's start took: loading (as Office and the add-in measured it), the
    /// application's UI, the "starting" button and each document's processor; to Gnar's measured
    /// events and Statsc's timers.
    /// </summary>
    public class UIInitializationMetrics : IUIInitializationMetrics
    {
        private readonly OfficeAddinGnar gnar;
        private readonly IStatscClient statsc;

        public UIInitializationMetrics(OfficeAddinGnar gnar, IStatscClient statsc)
        {
            this.gnar = gnar;
            this.statsc = statsc;
        }

        public void OnAddinInited(LoadingTimeInfo loadingTimeInfo)
        {
            var office = loadingTimeInfo.CalculatedByOffice is Result<int, string>.Ok ok
                ? TrackingClient.Pair("officeTime", ok.Item)
                : TrackingClient.Pair("officeTimeError", ((Result<int, string>.Error)loadingTimeInfo.CalculatedByOffice).Item);
            Measure(ObjectType.Addin, ActionType.Init, TrackingClient.Pair("elapsedTime", loadingTimeInfo.CalculatedInternally), office);
            statsc.Timer("officeaddin.load", loadingTimeInfo.CalculatedInternally);
        }

        public void OnApplicationInited(int initTime)
        {
            Measure(ObjectType.Addin, ActionType.Measure, TrackingClient.Pair("applicationInit", initTime));
            statsc.Timer("officeaddin.applicationInit", initTime);
        }

        public void OnStartingElveraButtonInited(int? showTime)
        {
            if (showTime.HasValue)
            {
                Measure(ObjectType.EnableElvera, ActionType.Measure, TrackingClient.Pair("startingButtonShown", showTime.Value));
            }
        }

        public void OnDocumentProcessorInited(int initTime, bool isOutlookInline, bool isAutoOpen)
        {
            Measure(ObjectType.SidebarControl, ActionType.Measure, TrackingClient.Pair("documentProcessorInit", initTime),
                TrackingClient.Pair("isOutlookInline", isOutlookInline), TrackingClient.Pair("isAutoOpen", isAutoOpen));
            statsc.Timer("officeaddin.documentProcessorInit", initTime);
        }

        private void Measure(ObjectType objectType, ActionType actionType, params otp[] props)
        {
            gnar.trackPerformanceMetrics(objectType, actionType, FSharpOption<FSharpList<otp>>.Some(ListModule.OfSeq(props)));
        }
    }
}
