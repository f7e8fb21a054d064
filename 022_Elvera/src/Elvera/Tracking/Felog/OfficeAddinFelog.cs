/*
 * Builds JSON payloads for add-in lifecycle, crash, stability, installer and performance events
 * and passes each one to the felog client, with one event per public method. Most event names come
 * from officeaddin or installer, which join a fixed prefix and an event word through a "%s.%s"
 * format; LatencyMetricsLog instead uses its message argument as the name. Every string value
 * becomes a JSON string, or JsonValue.Null when the argument is null, and a payload built with
 * ofOptPairs gets None in a slot whose pair is optional. OfficeAddinError and NoDocumentIsOpened
 * hand a sender object to rateLimiter instead of calling felog directly. SendCrash,
 * SendDiagnostics and InstallerSendLogs return the Task from felog.SendCrash, while the other
 * methods return nothing.
 */
#pragma warning disable 1591

namespace Elvera.Tracking.Felog
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using Microsoft.FSharp.Core;


  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Control;

  using Unit = Microsoft.FSharp.Core.Unit;

  using Elvera;
  using global::OfficeAddin.Tracking;
  using static global::Tracking.Support.LogConverters;
  using EnvironmentInfo = global::Elvera.Api.Interfaces.EnvironmentInfo;
  using InstallType = global::Elvera.Tracking.InstallModeType;
  using InstallProducts = global::Elvera.Tracking.InstallProductsType;

  [Serializable]
  public partial class OfficeAddinFelog : IDisposable
  {
    /// <summary>
    /// Client that receives every payload built here through Send, SendError or SendCrash. It must
    /// be assigned before any public method runs, because all of them except OfficeAddinError and
    /// NoDocumentIsOpened dereference it directly.
    /// </summary>
    internal global::Elvera.Tracking.Felog.IFelogClient felog;
    /// <summary>
    /// Gate used only by OfficeAddinError and NoDocumentIsOpened. Each call passes a string key
    /// (the error label, or the fixed "nodocopened") together with a sender object, and Execute
    /// decides whether the sender runs. It must be assigned before either of those two methods is
    /// called.
    /// </summary>
    internal global::Elvera.Tracking.Felog.RateLimiter rateLimiter;

    /// <summary>
    /// Sends a crash report under the add-in "crashed" event through felog.SendCrash and returns
    /// that call's Task to the caller. The payload uses ofPairs rather than ofOptPairs, so all
    /// eleven pairs are always passed and a null argument becomes a JsonValue.Null value instead of
    /// a missing pair. The applicationName parameter is stored under the key "officeApplication".
    /// </summary>
    public global::System.Threading.Tasks.Task<global::System.Reactive.Unit> SendCrash(string appSession, string crashId, string crashDump, string addInVersion, string officeVersion, string applicationName, string osVersion, string errorFullName, string errorMessage, string stackTraceHash, string compressedTrace)
    {
      // Each pair follows the same rule: a non-null string becomes JsonValue.NewString and null
      // becomes JsonValue.Null. Because of this, no argument can cause an exception while the
      // object is built. For example, a null compressedTrace still produces the "compressedTrace"
      // pair, holding JsonValue.Null.
      return this.felog.SendCrash(this.officeaddin("crashed"), global::Elvera.Json.JsonObject.ofPairs(ListModule.OfArray(new KeyValuePair<string, global::Elvera.Json.JsonValue>[]{new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashId", !ReferenceEquals(crashId, null) ? global::Elvera.Json.JsonValue.NewString(crashId) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashDump", !ReferenceEquals(crashDump, null) ? global::Elvera.Json.JsonValue.NewString(crashDump) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("appSession", !ReferenceEquals(appSession, null) ? global::Elvera.Json.JsonValue.NewString(appSession) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("addInVersion", !ReferenceEquals(addInVersion, null) ? global::Elvera.Json.JsonValue.NewString(addInVersion) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeVersion", !ReferenceEquals(officeVersion, null) ? global::Elvera.Json.JsonValue.NewString(officeVersion) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeApplication", !ReferenceEquals(applicationName, null) ? global::Elvera.Json.JsonValue.NewString(applicationName) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("errorFullName", !ReferenceEquals(errorFullName, null) ? global::Elvera.Json.JsonValue.NewString(errorFullName) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("errorMessage", !ReferenceEquals(errorMessage, null) ? global::Elvera.Json.JsonValue.NewString(errorMessage) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("stackTraceHash", !ReferenceEquals(stackTraceHash, null) ? global::Elvera.Json.JsonValue.NewString(stackTraceHash) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("compressedTrace", !ReferenceEquals(compressedTrace, null) ? global::Elvera.Json.JsonValue.NewString(compressedTrace) : global::Elvera.Json.JsonValue.Null)})));
    }

    /// <summary>
    /// Uses the same felog.SendCrash channel as SendCrash, but under the add-in "diagnostics"
    /// event. It carries only crashId and crashDump, with no error text, version or OS fields. The
    /// returned Task is the one SendCrash produces.
    /// </summary>
    public global::System.Threading.Tasks.Task<global::System.Reactive.Unit> SendDiagnostics(string crashId, string crashDump)
    {
      return this.felog.SendCrash(this.officeaddin("diagnostics"), global::Elvera.Json.JsonObject.ofPairs(ListModule.OfArray(new KeyValuePair<string, global::Elvera.Json.JsonValue>[]{new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashId", !ReferenceEquals(crashId, null) ? global::Elvera.Json.JsonValue.NewString(crashId) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashDump", !ReferenceEquals(crashDump, null) ? global::Elvera.Json.JsonValue.NewString(crashDump) : global::Elvera.Json.JsonValue.Null)})));
    }

    /// <summary>
    /// Reports that the add-in loaded. It builds a load-time object and a nested environment
    /// object, then sends a single "loaded" event through felog.Send. envInfo and loadingTimeInfo
    /// must not be null, because their members are read directly. The two failure dates are
    /// optional and appear in the payload only when present.
    /// </summary>
    public void OfficeAddinLoaded(FSharpOption<string> userId, EnvironmentInfo envInfo, string underlineEngineType, bool wasSuccessfullyShutdown, FSharpOption<global::System.DateTime> installationFailed, FSharpOption<global::System.DateTime> loadingFailed, global::Elvera.AddIn.Interfaces.Diagnostics.LoadingTimeInfo loadingTimeInfo, string unifiedSignin, string appSession)
    {
      OfficeAddinFelog officeAddinFelog;

      officeAddinFelog = this;

      FSharpFunc<FSharpOption<global::System.DateTime>, FSharpOption<string>> installationFailedStr;

      // Formats a single DateTime as text. The exact text format is set by DateFormatter, so both
      // failure timestamps below use whatever that class produces.
      FSharpFunc<global::System.DateTime, string> formatDate = new DateFormatter();

      // Wraps formatDate so it accepts and returns options, with the type FSharpOption<DateTime>
      // to FSharpOption<string>. The same instance is applied to both installationFailed and
      // loadingFailed, so the two timestamps are always formatted the same way.
      installationFailedStr = new OptionalDateFormatter(formatDate);

      // The F# runtime represents None as null. A null installationFailedText or loadingFailedText
      // later causes the matching slot in the final payload to be None rather than a pair.
      FSharpOption<string> installationFailedText = installationFailedStr.Invoke(installationFailed);
      FSharpOption<string> loadingFailedText = installationFailedStr.Invoke(loadingFailed);
      // Pattern-matches the Result. Only an Ok case yields Some with Office's measured load time;
      // an Error case leaves officeLoadTime as null (None).
      FSharpOption<int> officeLoadTime = loadingTimeInfo.CalculatedByOffice is global::Elvera.Batteries.Errors.Result<int, string>.Ok okResult ? FSharpOption<int>.Some(okResult.Item) : null;
      // This is the mirror of the previous line: only an Error case yields Some with its message,
      // so at most one of officeLoadTime and officeErrorMessage is Some. For example, Ok 1200
      // gives officeLoadTime Some 1200 and officeErrorMessage None.
      FSharpOption<string> officeErrorMessage = loadingTimeInfo.CalculatedByOffice is global::Elvera.Batteries.Errors.Result<int, string>.Error errorResult ? FSharpOption<string>.Some(errorResult.Item) : null;

      // The "internal" slot is always filled, while "office" and "officeErrorMessage" each depend
      // on the Result case. With CalculatedInternally 900 and CalculatedByOffice Ok 1200, the list
      // holds Some internal 900, Some office 1200 and None. Both counts are widened to long for
      // NewInteger.
      global::Elvera.Json.JsonObject addinLoadTime = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("internal", global::Elvera.Json.JsonValue.NewInteger((long)loadingTimeInfo.CalculatedInternally))),
        officeLoadTime != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("office", global::Elvera.Json.JsonValue.NewInteger((long)officeLoadTime.Value))) : null,
        officeErrorMessage != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeErrorMessage", !ReferenceEquals(officeErrorMessage.Value, null) ? global::Elvera.Json.JsonValue.NewString(officeErrorMessage.Value) : global::Elvera.Json.JsonValue.Null)) : null}));

      // The OS sub-object holds only the build string. The OS version itself goes to the top-level
      // "osVersion" key of the loaded payload instead.
      global::Elvera.Json.JsonObject osInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("build", !ReferenceEquals(envInfo.OsVersionBuild, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OsVersionBuild) : global::Elvera.Json.JsonValue.Null))}));

      // Four IE values, each kept as a pair even when null, because every slot here is Some and
      // only the value may be JsonValue.Null.
      global::Elvera.Json.JsonObject ieInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("version", !ReferenceEquals(envInfo.IeVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("fullVersion", !ReferenceEquals(envInfo.IeFullVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeFullVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("emulationHKCU", !ReferenceEquals(envInfo.IeEmulationHKCU, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeEmulationHKCU) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("emulationHKLM", !ReferenceEquals(envInfo.IeEmulationHKLM, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeEmulationHKLM) : global::Elvera.Json.JsonValue.Null))}));

      // Office product details from envInfo. Every slot is Some, so all four keys are passed even
      // when a value is null.
      global::Elvera.Json.JsonObject officeInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("productName", !ReferenceEquals(envInfo.OfficeProductName, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeProductName) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("bitCapacity", !ReferenceEquals(envInfo.OfficeBitCapacity, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeBitCapacity) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guid", !ReferenceEquals(envInfo.OfficeGuid, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeGuid) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("fileVersion", !ReferenceEquals(envInfo.OfficeFileVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeFileVersion) : global::Elvera.Json.JsonValue.Null))}));

      // releaseNumber is converted with ToString() before it is wrapped, so it is sent as a JSON
      // string rather than a number.
      global::Elvera.Json.JsonObject dotNetInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("version", !ReferenceEquals(envInfo.DotNetVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.DotNetVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("releaseNumber", !ReferenceEquals(envInfo.DotNetReleaseNumber.ToString(), null) ? global::Elvera.Json.JsonValue.NewString(envInfo.DotNetReleaseNumber.ToString()) : global::Elvera.Json.JsonValue.Null))}));

      // Nests the four sub-objects just built under one envInfo object. Each of them was created
      // above, so each one goes through NewObject.
      global::Elvera.Json.JsonObject envInfoObject = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osInfo", !ReferenceEquals(osInfo, null) ? global::Elvera.Json.JsonValue.NewObject(osInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("ieInfo", !ReferenceEquals(ieInfo, null) ? global::Elvera.Json.JsonValue.NewObject(ieInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeInfo", !ReferenceEquals(officeInfo, null) ? global::Elvera.Json.JsonValue.NewObject(officeInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("dotNetInfo", !ReferenceEquals(dotNetInfo, null) ? global::Elvera.Json.JsonValue.NewObject(dotNetInfo) : global::Elvera.Json.JsonValue.Null))}));

      // The "userId" slot is always Some. A Some userId gives its string (or JsonValue.Null if
      // that string is null), and None gives JsonV.__n73f0ae4a42dd02d75a353566. The two failure
      // slots are None when the formatted option was None. The unifiedSignin argument is stored
      // under the key "unifiedSigninType".
      officeAddinFelog.felog.Send(officeAddinFelog.officeaddin("loaded"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", userId != null ? (!ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null) : global::Elvera.Json.JsonV.__n73f0ae4a42dd02d75a353566)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(envInfo.OsVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OsVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeVersion", !ReferenceEquals(envInfo.OfficeVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeApplication", !ReferenceEquals(envInfo.OfficeApplicationName, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeApplicationName) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("appSession", !ReferenceEquals(appSession, null) ? global::Elvera.Json.JsonValue.NewString(appSession) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("underlineEngineType", !ReferenceEquals(underlineEngineType, null) ? global::Elvera.Json.JsonValue.NewString(underlineEngineType) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("unifiedSigninType", !ReferenceEquals(unifiedSignin, null) ? global::Elvera.Json.JsonValue.NewString(unifiedSignin) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("wasSuccessfullyShutdown", global::Elvera.Json.JsonValue.NewBool(wasSuccessfullyShutdown))),
        installationFailedText != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installationFailed", !ReferenceEquals(installationFailedText.Value, null) ? global::Elvera.Json.JsonValue.NewString(installationFailedText.Value) : global::Elvera.Json.JsonValue.Null)) : null,
        loadingFailedText != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("loadingFailed", !ReferenceEquals(loadingFailedText.Value, null) ? global::Elvera.Json.JsonValue.NewString(loadingFailedText.Value) : global::Elvera.Json.JsonValue.Null)) : null,
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("addinLoadTime", !ReferenceEquals(addinLoadTime, null) ? global::Elvera.Json.JsonValue.NewObject(addinLoadTime) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("envInfo", !ReferenceEquals(envInfoObject, null) ? global::Elvera.Json.JsonValue.NewObject(envInfoObject) : global::Elvera.Json.JsonValue.Null))})));
    }

    /// <summary>
    /// Reports stability counters together with the same environment details as OfficeAddinLoaded,
    /// sent as one add-in "stability" event through felog.Send. envInfo and stabilityInfo must not
    /// be null, since their members are read directly.
    /// </summary>
    public void OfficeAddinStability(FSharpOption<string> userId, EnvironmentInfo envInfo, global::Elvera.AddIn.Interfaces.Diagnostics.StabilityInfo stabilityInfo, string appSession)
    {
      OfficeAddinFelog officeAddinFelog;

      officeAddinFelog = this;

      // Converts one CrashInfo into a JsonValue. The shape of each crash entry is defined by
      // CrashInfoToJson.
      FSharpFunc<global::Elvera.AddIn.Interfaces.Diagnostics.CrashInfo, global::Elvera.Json.JsonValue> crashInfoToJson = new CrashInfoToJson();

      // Copies stabilityInfo.NewCrashInfos into an F# list and maps every element through
      // crashInfoToJson, keeping the order. An empty sequence gives an empty list, which is still
      // sent as an empty JSON array under "newCrashInfos".
      FSharpList<global::Elvera.Json.JsonValue> newCrashInfos = ListModule.Map<global::Elvera.AddIn.Interfaces.Diagnostics.CrashInfo, global::Elvera.Json.JsonValue>(crashInfoToJson, SeqModule.ToList<global::Elvera.AddIn.Interfaces.Diagnostics.CrashInfo>(stabilityInfo.NewCrashInfos));
      // The "u" standard format gives a sortable "yyyy-MM-dd HH:mm:ssZ" string. It appends Z
      // without converting the value to UTC, so the caller's DateTime must already be in the
      // intended zone.
      string firstCheckTime = stabilityInfo.FirstCheckTime.ToString("u");
      string oldestCrashTime = stabilityInfo.OldestCrashTime.ToString("u");

      // The integer counters are widened to long for NewInteger, while CalculationTimeMs is passed
      // as it is. For example, Loads 20, Crashes 2 and BeforeFirstLaunchCrashes 0 become three
      // integer pairs with exactly those values.
      global::Elvera.Json.JsonObject stability = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("loads", global::Elvera.Json.JsonValue.NewInteger((long)stabilityInfo.Loads))),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashes", global::Elvera.Json.JsonValue.NewInteger((long)stabilityInfo.Crashes))),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("newCrashInfos", !ReferenceEquals(newCrashInfos, null) ? global::Elvera.Json.JsonValue.NewArray(newCrashInfos) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("beforeFirstLaunchCrashes", global::Elvera.Json.JsonValue.NewInteger((long)stabilityInfo.BeforeFirstLaunchCrashes))),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("firstCheckTime", !ReferenceEquals(firstCheckTime, null) ? global::Elvera.Json.JsonValue.NewString(firstCheckTime) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("oldestCrashTime", !ReferenceEquals(oldestCrashTime, null) ? global::Elvera.Json.JsonValue.NewString(oldestCrashTime) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("calculationTimeMs", global::Elvera.Json.JsonValue.NewInteger(stabilityInfo.CalculationTimeMs)))}));

      // This block and the next three rebuild osInfo, ieInfo, officeInfo and dotNetInfo exactly as
      // OfficeAddinLoaded does. A key added to one method should be added to the other as well, so
      // that both events keep the same envInfo shape.
      global::Elvera.Json.JsonObject osInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("build", !ReferenceEquals(envInfo.OsVersionBuild, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OsVersionBuild) : global::Elvera.Json.JsonValue.Null))}));

      global::Elvera.Json.JsonObject ieInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("version", !ReferenceEquals(envInfo.IeVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("fullVersion", !ReferenceEquals(envInfo.IeFullVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeFullVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("emulationHKCU", !ReferenceEquals(envInfo.IeEmulationHKCU, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeEmulationHKCU) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("emulationHKLM", !ReferenceEquals(envInfo.IeEmulationHKLM, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.IeEmulationHKLM) : global::Elvera.Json.JsonValue.Null))}));

      global::Elvera.Json.JsonObject officeInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("productName", !ReferenceEquals(envInfo.OfficeProductName, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeProductName) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("bitCapacity", !ReferenceEquals(envInfo.OfficeBitCapacity, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeBitCapacity) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guid", !ReferenceEquals(envInfo.OfficeGuid, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeGuid) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("fileVersion", !ReferenceEquals(envInfo.OfficeFileVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeFileVersion) : global::Elvera.Json.JsonValue.Null))}));

      global::Elvera.Json.JsonObject dotNetInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("version", !ReferenceEquals(envInfo.DotNetVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.DotNetVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("releaseNumber", !ReferenceEquals(envInfo.DotNetReleaseNumber.ToString(), null) ? global::Elvera.Json.JsonValue.NewString(envInfo.DotNetReleaseNumber.ToString()) : global::Elvera.Json.JsonValue.Null))}));

      // Combines the four sub-objects into the envInfo value, giving the same nested shape as the
      // loaded event.
      global::Elvera.Json.JsonObject envInfoObject = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osInfo", !ReferenceEquals(osInfo, null) ? global::Elvera.Json.JsonValue.NewObject(osInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("ieInfo", !ReferenceEquals(ieInfo, null) ? global::Elvera.Json.JsonValue.NewObject(ieInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeInfo", !ReferenceEquals(officeInfo, null) ? global::Elvera.Json.JsonValue.NewObject(officeInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("dotNetInfo", !ReferenceEquals(dotNetInfo, null) ? global::Elvera.Json.JsonValue.NewObject(dotNetInfo) : global::Elvera.Json.JsonValue.Null))}));

      // The userId slot follows the same rule as in OfficeAddinLoaded: it is always present, and
      // None maps to JsonV.__n73f0ae4a42dd02d75a353566. The counters go under "stability" and the
      // environment goes under "envInfo".
      officeAddinFelog.felog.Send(officeAddinFelog.officeaddin("stability"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", userId != null ? (!ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null) : global::Elvera.Json.JsonV.__n73f0ae4a42dd02d75a353566)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(envInfo.OsVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OsVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeVersion", !ReferenceEquals(envInfo.OfficeVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeApplication", !ReferenceEquals(envInfo.OfficeApplicationName, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeApplicationName) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("appSession", !ReferenceEquals(appSession, null) ? global::Elvera.Json.JsonValue.NewString(appSession) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("stability", !ReferenceEquals(stability, null) ? global::Elvera.Json.JsonValue.NewObject(stability) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("envInfo", !ReferenceEquals(envInfoObject, null) ? global::Elvera.Json.JsonValue.NewObject(envInfoObject) : global::Elvera.Json.JsonValue.Null))})));
    }

    /// <summary>
    /// Sends a short add-in "closed" event with five keys and no nested environment object. Here
    /// userId is a plain string rather than an option, so a null userId is sent as JsonValue.Null.
    /// envInfo must not be null.
    /// </summary>
    public void OfficeAddinClosed(string userId, EnvironmentInfo envInfo, string appSession)
    {
      this.felog.Send(this.officeaddin("closed"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId, null) ? global::Elvera.Json.JsonValue.NewString(userId) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(envInfo.OsVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OsVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("appSession", !ReferenceEquals(appSession, null) ? global::Elvera.Json.JsonValue.NewString(appSession) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeVersion", !ReferenceEquals(envInfo.OfficeVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeApplication", !ReferenceEquals(envInfo.OfficeApplicationName, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeApplicationName) : global::Elvera.Json.JsonValue.Null))})));
    }

    /// <summary>
    /// Reports a crash from loose strings rather than an EnvironmentInfo. It assembles its own
    /// environment object and sends the add-in "crashed" event through felog.SendError, which
    /// returns nothing to the caller. Every parameter may be null; a null one becomes
    /// JsonValue.Null in the payload.
    /// </summary>
    public void OfficeAddinCrashed(string appSession, string errorMessage, string fullName, string crashId, string stackTraceHash, string containerId, string userId, string applicationName, string osVersionBuild, string officeProductName, string officeBitCapacity, string officeGuid, string officeFileVersion, string dotNetVersion, string dotNetReleaseNumber)
    {
      // The OS sub-object is built only from the osVersionBuild parameter.
      global::Elvera.Json.JsonObject osInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("build", !ReferenceEquals(osVersionBuild, null) ? global::Elvera.Json.JsonValue.NewString(osVersionBuild) : global::Elvera.Json.JsonValue.Null))}));

      // Office details are taken from the four separate office parameters rather than from an
      // EnvironmentInfo.
      global::Elvera.Json.JsonObject officeInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("productName", !ReferenceEquals(officeProductName, null) ? global::Elvera.Json.JsonValue.NewString(officeProductName) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("bitCapacity", !ReferenceEquals(officeBitCapacity, null) ? global::Elvera.Json.JsonValue.NewString(officeBitCapacity) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guid", !ReferenceEquals(officeGuid, null) ? global::Elvera.Json.JsonValue.NewString(officeGuid) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("fileVersion", !ReferenceEquals(officeFileVersion, null) ? global::Elvera.Json.JsonValue.NewString(officeFileVersion) : global::Elvera.Json.JsonValue.Null))}));

      // Unlike the EnvironmentInfo-based methods, dotNetReleaseNumber arrives already as a string,
      // so it is wrapped without any conversion.
      global::Elvera.Json.JsonObject dotNetInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("version", !ReferenceEquals(dotNetVersion, null) ? global::Elvera.Json.JsonValue.NewString(dotNetVersion) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("releaseNumber", !ReferenceEquals(dotNetReleaseNumber, null) ? global::Elvera.Json.JsonValue.NewString(dotNetReleaseNumber) : global::Elvera.Json.JsonValue.Null))}));

      // This environment object has no ieInfo entry, because none of the parameters carry IE
      // values. It therefore differs from the envInfo sent with the loaded and stability events.
      global::Elvera.Json.JsonObject envInfo = global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osInfo", !ReferenceEquals(osInfo, null) ? global::Elvera.Json.JsonValue.NewObject(osInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("officeInfo", !ReferenceEquals(officeInfo, null) ? global::Elvera.Json.JsonValue.NewObject(officeInfo) : global::Elvera.Json.JsonValue.Null)),
        FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("dotNetInfo", !ReferenceEquals(dotNetInfo, null) ? global::Elvera.Json.JsonValue.NewObject(dotNetInfo) : global::Elvera.Json.JsonValue.Null))}));

      // Uses ofPairs, so all nine pairs are always passed. The fullName argument is stored as
      // "errorFullName", and applicationName keeps the key "applicationName" rather than
      // "officeApplication", unlike in SendCrash.
      this.felog.SendError(this.officeaddin("crashed"), global::Elvera.Json.JsonObject.ofPairs(ListModule.OfArray(new KeyValuePair<string, global::Elvera.Json.JsonValue>[]{new KeyValuePair<string, global::Elvera.Json.JsonValue>("errorMessage", !ReferenceEquals(errorMessage, null) ? global::Elvera.Json.JsonValue.NewString(errorMessage) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("errorFullName", !ReferenceEquals(fullName, null) ? global::Elvera.Json.JsonValue.NewString(fullName) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashId", !ReferenceEquals(crashId, null) ? global::Elvera.Json.JsonValue.NewString(crashId) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("containerId", !ReferenceEquals(containerId, null) ? global::Elvera.Json.JsonValue.NewString(containerId) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId, null) ? global::Elvera.Json.JsonValue.NewString(userId) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("applicationName", !ReferenceEquals(applicationName, null) ? global::Elvera.Json.JsonValue.NewString(applicationName) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("appSession", !ReferenceEquals(appSession, null) ? global::Elvera.Json.JsonValue.NewString(appSession) : global::Elvera.Json.JsonValue.Null), new KeyValuePair<string, global::Elvera.Json.JsonValue>("stackTraceHash", !ReferenceEquals(stackTraceHash, null) ? global::Elvera.Json.JsonValue.NewString(stackTraceHash) : global::Elvera.Json.JsonValue.Null),
        new KeyValuePair<string, global::Elvera.Json.JsonValue>("envInfo", !ReferenceEquals(envInfo, null) ? global::Elvera.Json.JsonValue.NewObject(envInfo) : global::Elvera.Json.JsonValue.Null)})));
    }

    /// <summary>
    /// Reports a non-fatal error through rateLimiter rather than felog. The errorLabel serves both
    /// as the limiter key and as a value carried by the sender, so repeated reports with the same
    /// label are gated together while different labels are gated separately.
    /// </summary>
    public void OfficeAddinError(string appSession, string errorLabel, string additionalInfo, string errorMessage, string stackTrace)
    {
      // ErrorReportSender captures this instance and the error details. What it sends, and when,
      // is decided by that class and by rateLimiter.Execute.
      rateLimiter.Execute(errorLabel, new ErrorReportSender { @this = this, errorLabel = errorLabel, additionalInfo = additionalInfo, errorMessage = errorMessage, stackTrace = stackTrace });
    }

    /// <summary>
    /// Sends the add-in "installed" event. The userId slot is None when the userId option is None,
    /// so it is optional here, unlike in OfficeAddinLoaded. installType and installProducts are
    /// sent as their ToString() text.
    /// </summary>
    public void InstallerInstalled(FSharpOption<string> userId, string addInVersion, string osVersion, string guidPerMachine, InstallType installType, InstallProducts installProducts)
    {
      // The slot order is userId, addInVersion, osVersion, guidPerMachine, installType,
      // installProducts. InstallerUpdated and InstallerUninstalled build the same list and differ
      // only in the event word.
      this.felog.Send(this.officeaddin("installed"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
      userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null
      , FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("addInVersion", !ReferenceEquals(addInVersion, null) ? global::Elvera.Json.JsonValue.NewString(addInVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", !ReferenceEquals(guidPerMachine, null) ? global::Elvera.Json.JsonValue.NewString(guidPerMachine) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installType", global::Elvera.Json.JsonValue.NewString(installType.ToString()))), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installProducts", global::Elvera.Json.JsonValue.NewString(installProducts.ToString())))})));
    }

    /// <summary>
    /// Sends the add-in "updated" event. It has the same six slots and the same userId rule as
    /// InstallerInstalled.
    /// </summary>
    public void InstallerUpdated(FSharpOption<string> userId, string addInVersion, string osVersion, string guidPerMachine, InstallType installType, InstallProducts installProducts)
    {
      this.felog.Send(this.officeaddin("updated"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
      userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null
      , FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("addInVersion", !ReferenceEquals(addInVersion, null) ? global::Elvera.Json.JsonValue.NewString(addInVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", !ReferenceEquals(guidPerMachine, null) ? global::Elvera.Json.JsonValue.NewString(guidPerMachine) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installType", global::Elvera.Json.JsonValue.NewString(installType.ToString()))), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installProducts", global::Elvera.Json.JsonValue.NewString(installProducts.ToString())))})));
    }

    /// <summary>
    /// Sends the add-in "uninstalled" event. It has the same six slots and the same userId rule as
    /// InstallerInstalled.
    /// </summary>
    public void InstallerUninstalled(FSharpOption<string> userId, string addInVersion, string osVersion, string guidPerMachine, InstallType installType, InstallProducts installProducts)
    {
      this.felog.Send(this.officeaddin("uninstalled"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
      userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null
      , FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("addInVersion", !ReferenceEquals(addInVersion, null) ? global::Elvera.Json.JsonValue.NewString(addInVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", !ReferenceEquals(guidPerMachine, null) ? global::Elvera.Json.JsonValue.NewString(guidPerMachine) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installType", global::Elvera.Json.JsonValue.NewString(installType.ToString()))), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installProducts", global::Elvera.Json.JsonValue.NewString(installProducts.ToString())))})));
    }

    /// <summary>
    /// Reports a failed installer action through felog.SendError under the installer "failed"
    /// event. installAction is written first as its ToString() text, and userId is optional. The
    /// payload includes errorCodes and crashId but no crash dump.
    /// </summary>
    public void InstallerFailedToInstall(FSharpOption<string> userId, InstallAction installAction, string crashId, string addInVersion, string osVersion, string errorCodes, string guidPerMachine, InstallType installType, InstallProducts installProducts)
    {
      // All slots except userId are Some, so each of those keys is passed even when its string is
      // null. This is the same event name that InstallerSendLogs uses with SendCrash.
      this.felog.SendError(this.installer("failed"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installAction", global::Elvera.Json.JsonValue.NewString(installAction.ToString()))),
      userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null
      , FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashId", !ReferenceEquals(crashId, null) ? global::Elvera.Json.JsonValue.NewString(crashId) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("addInVersion", !ReferenceEquals(addInVersion, null) ? global::Elvera.Json.JsonValue.NewString(addInVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("errorCodes", !ReferenceEquals(errorCodes, null) ? global::Elvera.Json.JsonValue.NewString(errorCodes) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", !ReferenceEquals(guidPerMachine, null) ? global::Elvera.Json.JsonValue.NewString(guidPerMachine) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installType", global::Elvera.Json.JsonValue.NewString(installType.ToString()))), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("installProducts", global::Elvera.Json.JsonValue.NewString(installProducts.ToString())))})));
    }

    /// <summary>
    /// Sends installer logs through felog.SendCrash under the installer "failed" event and returns
    /// the resulting Task. It shares its event name with InstallerFailedToInstall but carries
    /// crashDump, and it has no installAction, installType or installProducts.
    /// </summary>
    public global::System.Threading.Tasks.Task<global::System.Reactive.Unit> InstallerSendLogs(FSharpOption<string> userId, string crashId, string crashDump, string addInVersion, string osVersion, string errorCodes, string guidPerMachine)
    {
      // userId contributes a pair only when the option is Some. The other six keys are always
      // passed, with a JsonValue.Null value for any null string.
      return this.felog.SendCrash(this.installer("failed"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
      userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null
      , FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashId", !ReferenceEquals(crashId, null) ? global::Elvera.Json.JsonValue.NewString(crashId) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("crashDump", !ReferenceEquals(crashDump, null) ? global::Elvera.Json.JsonValue.NewString(crashDump) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("addInVersion", !ReferenceEquals(addInVersion, null) ? global::Elvera.Json.JsonValue.NewString(addInVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("errorCodes", !ReferenceEquals(errorCodes, null) ? global::Elvera.Json.JsonValue.NewString(errorCodes) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", !ReferenceEquals(guidPerMachine, null) ? global::Elvera.Json.JsonValue.NewString(guidPerMachine) : global::Elvera.Json.JsonValue.Null))})));
    }

    /// <summary>
    /// Sends numeric metrics as a "perfstats" object. The message argument is used directly as the
    /// event name, without the officeaddin prefix. applicationName and officeVersion are stored as
    /// "hostAppName" and "hostAppVersion".
    /// </summary>
    public void LatencyMetricsLog(FSharpOption<string> userId, string osVersion, string guidPerMachine, string applicationName, string officeVersion, string message, IEnumerable<KeyValuePair<string, double>> data)
    {
      IEnumerable<KeyValuePair<string, global::Elvera.Json.JsonValue>> dataStr;

      // Converts each name and double pair into a JSON pair. The numeric representation is chosen
      // by MetricToJsonPair.
      FSharpFunc<KeyValuePair<string, double>, KeyValuePair<string, global::Elvera.Json.JsonValue>> metricToPair = new MetricToJsonPair();

      // SeqModule.Map is lazy, so no metric is converted on this line; conversion happens as
      // dataStr is enumerated. data must not be null.
      dataStr = SeqModule.Map<KeyValuePair<string, double>, KeyValuePair<string, global::Elvera.Json.JsonValue>>(metricToPair, data);
      // Metrics go through ofPairs, so every converted metric is passed as a key. For example, the
      // pairs ("render", 12.5) and ("parse", 3.0) yield two pairs, each in the form
      // MetricToJsonPair produces.
      global::Elvera.Json.JsonObject perfstats = global::Elvera.Json.JsonObject.ofPairs(dataStr);
      // userId is optional, and the other five slots are always Some. perfstats was created just
      // above, so it always goes through NewObject.
      this.felog.Send(message, global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
      userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null, FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", !ReferenceEquals(guidPerMachine, null) ? global::Elvera.Json.JsonValue.NewString(guidPerMachine) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("hostAppName", !ReferenceEquals(applicationName, null) ? global::Elvera.Json.JsonValue.NewString(applicationName) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("hostAppVersion", !ReferenceEquals(officeVersion, null) ? global::Elvera.Json.JsonValue.NewString(officeVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("perfstats", !ReferenceEquals(perfstats, null) ? global::Elvera.Json.JsonValue.NewObject(perfstats) : global::Elvera.Json.JsonValue.Null))})));
    }

    /// <summary>
    /// Reports that no document is open, gated by rateLimiter under the fixed key "nodocopened", so
    /// every call shares one limiter slot regardless of message. envInfo must not be null, because
    /// its three fields are read at call time, before the limiter decides anything.
    /// </summary>
    public void NoDocumentIsOpened(string appSession, FSharpOption<string> userId, EnvironmentInfo envInfo, string message)
    {
      // NoDocOpenedSender captures copies of the OS version, application name, Office version,
      // userId and message from this call, so later changes to envInfo do not affect what it
      // holds.
      rateLimiter.Execute("nodocopened", new NoDocOpenedSender { @this = this, userId = userId, osVersion = envInfo.OsVersion, applicationName = envInfo.OfficeApplicationName, officeVersion = envInfo.OfficeVersion, message = message });
    }

    /// <summary>
    /// Sends the add-in "docinit" event with document-initialisation metrics and two flags. The
    /// metrics are passed through JsonValue.ofOptPairs as they are, so any None entries in that
    /// sequence are handled there rather than here. envInfo must not be null.
    /// </summary>
    public void PerformanceMetricsDocumentInit(string appSession, FSharpOption<string> userId, EnvironmentInfo envInfo, IEnumerable<FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>> metrics, bool isInlineResponse, bool isAutoOpen)
    {
      // The "guidPerMachine" slot is always Some with JsonValue.Null, because this method has no
      // such argument. isInlineResponse is stored under the shorter key "isInline".
      this.felog.Send(this.officeaddin("docinit"), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("appSession", !ReferenceEquals(appSession, null) ? global::Elvera.Json.JsonValue.NewString(appSession) : global::Elvera.Json.JsonValue.Null)),
      userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null
      , FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(envInfo.OsVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OsVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("hostAppName", !ReferenceEquals(envInfo.OfficeApplicationName, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeApplicationName) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("hostAppVersion", !ReferenceEquals(envInfo.OfficeVersion, null) ? global::Elvera.Json.JsonValue.NewString(envInfo.OfficeVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("isInline", global::Elvera.Json.JsonValue.NewBool(isInlineResponse))), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("isAutoOpen", global::Elvera.Json.JsonValue.NewBool(isAutoOpen))), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("metrics", global::Elvera.Json.JsonValue.ofOptPairs(metrics)))})));
    }

    /// <summary>
    /// Builds the add-in event name from the event word. It is called by every add-in event method
    /// and by send, so a change here renames all of those events together.
    /// </summary>
    internal string officeaddin(string @event)
    {
      // The "%s.%s" format takes two strings and joins them with a dot. PrintFormatToStringThen
      // turns it into a curried function of two strings that returns a string.
      FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s.%s"));
      // Applies the format through CurriedStringApplier with "officeaddin" first and the event
      // word second. With the plain format, "loaded" would give "officeaddin.loaded".
      return FSharpFunc<string, string>.InvokeFast<string>(new CurriedStringApplier(format), "officeaddin", @event);
    }

    /// <summary>
    /// Builds installer event names with the same "%s.%s" format, using "installer" as the first
    /// argument. It is used by InstallerFailedToInstall and InstallerSendLogs, which both pass
    /// "failed".
    /// </summary>
    internal string installer(string @event)
    {
      FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s.%s"));
      // This uses CurriedStringComposer instead of the CurriedStringApplier used in officeaddin.
      // Any difference between the two wrappers therefore affects only installer event names.
      return FSharpFunc<string, string>.InvokeFast<string>(new CurriedStringComposer(format), "installer", @event);
    }

    /// <summary>
    /// A generic sender that wraps arbitrary string pairs as a "logMessage" object under
    /// officeaddin(name). It adds optional userId and the host, OS, machine and session fields, and
    /// sends the result through felog.Send.
    /// </summary>
    internal void send(string name, FSharpOption<string> userId, string osVersion, string guidPerMachine, string applicationName, string applicationSession, string officeVersion, IEnumerable<ValueTuple<string, string>> data)
    {
      IEnumerable<KeyValuePair<string, global::Elvera.Json.JsonValue>> dataStr;

      // Converts each (key, value) tuple into a JSON pair. How the value is wrapped is defined by
      // TupleToJsonPair.
      FSharpFunc<ValueTuple<string, string>, KeyValuePair<string, global::Elvera.Json.JsonValue>> tupleToPair = new TupleToJsonPair();

      // The mapping is lazy, so data is not read on this line; it must not be null, and it is
      // enumerated when dataStr is consumed.
      dataStr = SeqModule.Map<ValueTuple<string, string>, KeyValuePair<string, global::Elvera.Json.JsonValue>>(tupleToPair, data);

      {
        // ofPairs takes every converted tuple. For example, data holding ("step", "open") and
        // ("result", "ok") gives a logMessage with those two keys.
        global::Elvera.Json.JsonObject logMessage = global::Elvera.Json.JsonObject.ofPairs(dataStr);
        // Only userId may be None; the other six slots are always Some. The applicationSession
        // argument is stored under "appSession", matching the key the public methods use.
        this.felog.Send(this.officeaddin(name), global::Elvera.Json.JsonObject.ofOptPairs(ListModule.OfArray(new FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>[]{
        userId != null ? FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("userId", !ReferenceEquals(userId.Value, null) ? global::Elvera.Json.JsonValue.NewString(userId.Value) : global::Elvera.Json.JsonValue.Null)) : null
        , FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("osVersion", !ReferenceEquals(osVersion, null) ? global::Elvera.Json.JsonValue.NewString(osVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("guidPerMachine", !ReferenceEquals(guidPerMachine, null) ? global::Elvera.Json.JsonValue.NewString(guidPerMachine) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("hostAppName", !ReferenceEquals(applicationName, null) ? global::Elvera.Json.JsonValue.NewString(applicationName) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("hostAppVersion", !ReferenceEquals(officeVersion, null) ? global::Elvera.Json.JsonValue.NewString(officeVersion) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("appSession", !ReferenceEquals(applicationSession, null) ? global::Elvera.Json.JsonValue.NewString(applicationSession) : global::Elvera.Json.JsonValue.Null)), FSharpOption<KeyValuePair<string, global::Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, global::Elvera.Json.JsonValue>("logMessage", !ReferenceEquals(logMessage, null) ? global::Elvera.Json.JsonValue.NewObject(logMessage) : global::Elvera.Json.JsonValue.Null))})));
      }
    }
  }
}
