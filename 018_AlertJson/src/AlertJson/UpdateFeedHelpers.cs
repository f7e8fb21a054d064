using System.Diagnostics;
namespace AlertJson
{
    using Elvera.Api.Interfaces;
    using Elvera.Json;
    using System;
    using System.Collections.Generic;
    using Elvera.Http;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;

    internal static partial class UpdateFeedHelpers
    {
        /// <summary>
        /// Reads the whole body with JsonR.readString, using a reader built by
        /// JsonR.__n44a00a9ede95c537f6424042 from the client's fromJson item reader, so the result
        /// is an optional item rather than a bare one. A JsonError is replaced by a plain Exception
        /// whose message is the error printed with %A. Callers therefore deal with a single error
        /// type, Exception, whether the failure came from HTTP or from JSON.
        /// </summary>
        internal static Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception> ParseFeedJson(Elvera.Api.UpdateApi.UpdateApiClient client, string json)
        {
            Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Elvera.Json.JsonError> parsed = Elvera.Json.JsonR.readString<FSharpOption<UpdateApiItem>>(Elvera.Json.JsonR.__n44a00a9ede95c537f6424042<UpdateApiItem>(client.fromJson), json);

            // The JsonError is not kept as an object. Only its %A text survives in the Exception
            // message, so its structured fields cannot be recovered downstream.
            if (parsed is Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Elvera.Json.JsonError>.Error parseError)
            {
                return Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception>.NewError(new Exception(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string>("%A")).Invoke(parseError.Item)));
            }

            // This line is reached only when parsed is not the Error case. The explicit cast
            // throws InvalidCastException if parsed is any other case than Ok.
            Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Elvera.Json.JsonError>.Ok parsedItem = (Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Elvera.Json.JsonError>.Ok)parsed;
            // The optional item is passed on unchanged; only the error type of the Result differs
            // from the parsed value.
            return Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception>.NewOk(parsedItem.Item);
        }

        /// <summary>
        /// Writes the exception at Warn level with %A formatting and returns the same instance, so
        /// it can sit inside an expression. FeedResponseHandler ignores the returned value and
        /// calls this only for its logging.
        /// </summary>
        internal static Exception LogLoadError(Elvera.Api.UpdateApi.UpdateApiClient client, Exception e)
        {
            client.log.Warn<string>(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<Exception, string>, Unit, string, string>("Loading update feed error: %A")).Invoke(e));
            return e;
        }

        /// <summary>
        /// Combines the two failure points of a feed reply. IHttpClientEx.TryGetOk200 yields either
        /// the body text or an exception, and that exception is passed through untouched. Only a
        /// body that comes back as Ok reaches ParseFeedJson.
        /// </summary>
        internal static Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception> ParseHttpFeedResponse(Elvera.Api.UpdateApi.UpdateApiClient client, Elvera.Http.HttpResp response)
        {
            Elvera.Batteries.Errors.Result<string, Exception> body = Elvera.Http.IHttpClientEx.TryGetOk200(response);

            if (body is Elvera.Batteries.Errors.Result<string, Exception>.Error bodyError)
            {
                return Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception>.NewError(bodyError.Item);
            }

            // Reached only when body is not Error. As above, the cast throws if body is a case
            // other than Ok.
            Elvera.Batteries.Errors.Result<string, Exception>.Ok bodyText = (Elvera.Batteries.Errors.Result<string, Exception>.Ok)body;
            return ParseFeedJson(client, bodyText.Item);
        }

        /// <summary>
        /// Turns a flag into an option: Some(item) when keep is true, and null otherwise. Null is
        /// how FSharpOption represents None.
        /// </summary>
        internal static FSharpOption<UpdateApiItem> KeepItemIf(UpdateApiItem item, bool keep)
        {
            if (keep)
            {
                return FSharpOption<UpdateApiItem>.Some(item);
            }

            return null;
        }

        /// <summary>
        /// ruleResults holds one bool per delay rule that could be evaluated, where true means that
        /// rule passed. An empty list passes, so an item with no complete rules is kept. Otherwise
        /// the result is true only when no element is false. For example, [true; true] gives true
        /// and [true; false] gives false.
        /// </summary>
        internal static bool ApplyDelayDaysFilter(Elvera.Api.UpdateApi.UpdateApiClient client, FSharpList<bool> ruleResults)
        {
            if (ruleResults.IsEmpty)
            {
                client.log.Debug<string>(PrintfModule.PrintFormatToStringThen(new PrintfFormat<string, Unit, string, string>("Delay days filter: empty list of rules, return updateItem")));
                return true;
            }

            // BoolNegator returns true for a false input, so TryFind stops at the first failed
            // rule. It returns null (None) when every rule passed.
            FSharpOption<bool> failedRule = ListModule.TryFind<bool>(new BoolNegator(), ruleResults);
            // When TryFind found something, that value is false by construction, so this
            // expression is true only in the null case. For example, [true; false] gives Some
            // false, and allPassed becomes false.
            bool allPassed = failedRule == null || failedRule.Value;

            if (allPassed)
            {
                client.log.Debug<string>(PrintfModule.PrintFormatToStringThen(new PrintfFormat<string, Unit, string, string>("Delay days filter: all rules are OK, return updateItem")));
            }
            else
            {
                client.log.Debug<string>(PrintfModule.PrintFormatToStringThen(new PrintfFormat<string, Unit, string, string>("Delay days filter: there's at least one failed rule, return nothing")));
            }

            return allPassed;
        }

        /// <summary>
        /// daysSinceFail is taken from TimeSpan.Days of local DateTime.Now minus failedAt, which
        /// counts only whole days and truncates toward zero. The rule passes only when that count
        /// is strictly greater than delayDays + randomDays. For example, with failedAt 10 days and
        /// 5 hours ago, delayDays 7 and randomDays 2, the check is 10 &gt; 9, so it is OK. At
        /// exactly 9 whole days it is FAIL. A failedAt in the future gives a negative count.
        /// </summary>
        internal static bool CheckDelayDays(Elvera.Api.UpdateApi.UpdateApiClient client, int randomDays, int delayDays, DateTime failedAt)
        {
            int daysSinceFail = (DateTime.Now - failedAt).Days;
            bool passed = daysSinceFail > delayDays + randomDays;
            // A curried printf function that takes its five arguments in this order: status
            // string, daysSinceFail, comparison string, delayDays, randomDays. For example, it
            // produces "Check delay-days rule... OK: daysSinceFail(10) > delayDays(7) +
            // random(2)".
            FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>>> format = PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>>>, Unit, string, string>("Check delay-days rule... %s: daysSinceFail(%i) %s delayDays(%i) + random(%i)"));
            // DelayLogFormatter wraps the printf function so that each later argument goes through
            // IntStringFormatter, StringFormatter, CurriedIntFormatter and IntFormatter in turn.
            // The argument order in the InvokeFast call below must match the %s/%i order of the
            // format string.
            DelayLogFormatter formatter = new DelayLogFormatter(format);
            string status = passed ? "OK" : "FAIL";
            // The symbol shows the comparison that actually held, so a FAIL line reads as "<=" to
            // match the strict ">" test.
            string comparison = passed ? ">" : "<=";

            client.log.Debug<string>(FSharpFunc<string, int>.InvokeFast(formatter, status, daysSinceFail, comparison, delayDays, randomDays));
            return passed;
        }

        /// <summary>
        /// Last step of the constraints reader. It holds the release number and the Windows version
        /// captured by the earlier steps, receives the Office version, and returns a reader that
        /// yields the finished UpdateApiItemConstraints through readJson.Return. The constructor
        /// arguments follow the order releaseNumber, windowsVersion, officeVersion.
        /// </summary>
        [Serializable]
        internal sealed class ConstraintsFinisher : FSharpFunc<FSharpOption<Version>, JsonReader<UpdateApiItemConstraints>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<int> releaseNumber;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<Version> windowsVersion;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ConstraintsFinisher(FSharpOption<int> releaseNumber, FSharpOption<Version> windowsVersion)
            {
                this.releaseNumber = releaseNumber;
                this.windowsVersion = windowsVersion;
            }

            /// <summary>
            /// Called by readJson.Bind in OfficeConstraintsReader once the "office" field has been
            /// read.
            /// </summary>
            public override JsonReader<UpdateApiItemConstraints> Invoke(FSharpOption<Version> officeVersion)
            {
                return AutoOpens.readJson.Return<UpdateApiItemConstraints>(new UpdateApiItemConstraints(releaseNumber, windowsVersion, officeVersion));
            }
        }

        /// <summary>
        /// Middle step of the constraints reader. It receives the Windows version, reads the
        /// optional "office" field with JsonR.version, and binds it to a ConstraintsFinisher that
        /// carries both earlier values forward.
        /// </summary>
        [Serializable]
        internal sealed class OfficeConstraintsReader : FSharpFunc<FSharpOption<Version>, JsonReader<UpdateApiItemConstraints>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<int> releaseNumber;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OfficeConstraintsReader(FSharpOption<int> releaseNumber)
            {
                this.releaseNumber = releaseNumber;
            }

            /// <summary>
            /// The parameter is the value that WindowsConstraintsReader read from the "windows"
            /// field.
            /// </summary>
            public override JsonReader<UpdateApiItemConstraints> Invoke(FSharpOption<Version> windowsVersion)
            {
                return AutoOpens.readJson.Bind<FSharpOption<Version>, UpdateApiItemConstraints>(JsonR.optOptionField<Version>("office", JsonR.version), new ConstraintsFinisher(releaseNumber, windowsVersion));
            }
        }

        /// <summary>
        /// First step of the constraints reader. It is given the release number as its argument,
        /// reads the optional "windows" field with JsonR.version, and hands the rest to
        /// OfficeConstraintsReader. The resulting field order is releaseNumber, then windows, then
        /// office.
        /// </summary>
        [Serializable]
        internal sealed class WindowsConstraintsReader : FSharpFunc<FSharpOption<int>, JsonReader<UpdateApiItemConstraints>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WindowsConstraintsReader()
            {
            }

            public override JsonReader<UpdateApiItemConstraints> Invoke(FSharpOption<int> releaseNumber)
            {
                return AutoOpens.readJson.Bind<FSharpOption<Version>, UpdateApiItemConstraints>(JsonR.optOptionField<Version>("windows", JsonR.version), new OfficeConstraintsReader(releaseNumber));
            }
        }

        /// <summary>
        /// Last step of the delay-days reader. It pairs the installationFailed value captured
        /// earlier with the loadingFailed value it receives, and returns them as an
        /// UpdateApiDelayDays through readJson.Return.
        /// </summary>
        [Serializable]
        internal sealed class DelayDaysFinisher : FSharpFunc<FSharpOption<int>, JsonReader<UpdateApiDelayDays>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<int> installationFailed;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DelayDaysFinisher(FSharpOption<int> installationFailed)
            {
                this.installationFailed = installationFailed;
            }

            /// <summary>
            /// The argument order of UpdateApiDelayDays is installationFailed first and
            /// loadingFailed second. Swapping them here would silently exchange the two rules.
            /// </summary>
            public override JsonReader<UpdateApiDelayDays> Invoke(FSharpOption<int> loadingFailed)
            {
                return AutoOpens.readJson.Return<UpdateApiDelayDays>(new UpdateApiDelayDays(installationFailed, loadingFailed));
            }
        }

        /// <summary>
        /// Second step of the delay-days reader. It receives installationFailed, reads the optional
        /// "loadingFailed" field with JsonR.Weak.@int, and binds the result into DelayDaysFinisher.
        /// </summary>
        [Serializable]
        internal sealed class DelayDaysReader : FSharpFunc<FSharpOption<int>, JsonReader<UpdateApiDelayDays>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DelayDaysReader()
            {
            }

            public override JsonReader<UpdateApiDelayDays> Invoke(FSharpOption<int> installationFailed)
            {
                return AutoOpens.readJson.Bind<FSharpOption<int>, UpdateApiDelayDays>(JsonR.optOptionField<int>("loadingFailed", JsonR.Weak.@int), new DelayDaysFinisher(installationFailed));
            }
        }

        /// <summary>
        /// Last step of the item reader. The "sha1" field arrives here as a required string,
        /// because it is read with JsonR.@field rather than optOptionField. The step builds
        /// UpdateApiItem in the constructor order version, installerUrl, sha1, releaseDate,
        /// constraints, delayDays.
        /// </summary>
        [Serializable]
        internal sealed class ItemSha1Binder : FSharpFunc<string, JsonReader<UpdateApiItem>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Version version;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public string installerUrl;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<DateTime> releaseDate;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<UpdateApiItemConstraints> constraints;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<UpdateApiDelayDays> delayDays;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ItemSha1Binder(Version version, string installerUrl, FSharpOption<DateTime> releaseDate, FSharpOption<UpdateApiItemConstraints> constraints, FSharpOption<UpdateApiDelayDays> delayDays)
            {
                this.version = version;
                this.installerUrl = installerUrl;
                this.releaseDate = releaseDate;
                this.constraints = constraints;
                this.delayDays = delayDays;
            }

            /// <summary>
            /// Every field value comes from a state captured by an earlier binder, except sha1,
            /// which is this call's argument.
            /// </summary>
            public override JsonReader<UpdateApiItem> Invoke(string sha1)
            {
                return AutoOpens.readJson.Return<UpdateApiItem>(new UpdateApiItem(version, installerUrl, sha1, releaseDate, constraints, delayDays));
            }
        }

        /// <summary>
        /// Fifth step of the item reader. It receives the optional delayDays value and reads the
        /// required "sha1" string with JsonR.@string. It then passes all six values to
        /// ItemSha1Binder.
        /// </summary>
        [Serializable]
        internal sealed class ItemDelayDaysBinder : FSharpFunc<FSharpOption<UpdateApiDelayDays>, JsonReader<UpdateApiItem>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Version version;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public string installerUrl;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<DateTime> releaseDate;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<UpdateApiItemConstraints> constraints;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ItemDelayDaysBinder(Version version, string installerUrl, FSharpOption<DateTime> releaseDate, FSharpOption<UpdateApiItemConstraints> constraints)
            {
                this.version = version;
                this.installerUrl = installerUrl;
                this.releaseDate = releaseDate;
                this.constraints = constraints;
            }

            public override JsonReader<UpdateApiItem> Invoke(FSharpOption<UpdateApiDelayDays> delayDays)
            {
                return AutoOpens.readJson.Bind<string, UpdateApiItem>(JsonR.@field<string>("sha1", JsonR.@string), new ItemSha1Binder(version, installerUrl, releaseDate, constraints, delayDays));
            }
        }

        /// <summary>
        /// Fourth step of the item reader. It receives the optional constraints and reads the
        /// optional "delayDays" object using the delayDaysFromJson reader carried down from
        /// ItemVersionBinder.
        /// </summary>
        [Serializable]
        internal sealed class ItemConstraintsBinder : FSharpFunc<FSharpOption<UpdateApiItemConstraints>, JsonReader<UpdateApiItem>>
        {
            /// <summary>
            /// The nested reader is kept only so it can be used here; later steps no longer need
            /// it, so it is not passed on.
            /// </summary>
            public JsonReader<UpdateApiDelayDays> delayDaysFromJson;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Version version;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public string installerUrl;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<DateTime> releaseDate;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ItemConstraintsBinder(JsonReader<UpdateApiDelayDays> delayDaysFromJson, Version version, string installerUrl, FSharpOption<DateTime> releaseDate)
            {
                this.delayDaysFromJson = delayDaysFromJson;
                this.version = version;
                this.installerUrl = installerUrl;
                this.releaseDate = releaseDate;
            }

            public override JsonReader<UpdateApiItem> Invoke(FSharpOption<UpdateApiItemConstraints> constraints)
            {
                return AutoOpens.readJson.Bind<FSharpOption<UpdateApiDelayDays>, UpdateApiItem>(JsonR.optOptionField<UpdateApiDelayDays>("delayDays", delayDaysFromJson), new ItemDelayDaysBinder(version, installerUrl, releaseDate, constraints));
            }
        }

        /// <summary>
        /// Third step of the item reader. It receives the optional release date and reads the
        /// optional "constraints" object with constraintsFromJson. It forwards delayDaysFromJson
        /// together with the values collected so far.
        /// </summary>
        [Serializable]
        internal sealed class ItemReleaseDateBinder : FSharpFunc<FSharpOption<DateTime>, JsonReader<UpdateApiItem>>
        {
            public JsonReader<UpdateApiItemConstraints> constraintsFromJson;
            public JsonReader<UpdateApiDelayDays> delayDaysFromJson;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Version version;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public string installerUrl;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ItemReleaseDateBinder(JsonReader<UpdateApiItemConstraints> constraintsFromJson, JsonReader<UpdateApiDelayDays> delayDaysFromJson, Version version, string installerUrl)
            {
                this.constraintsFromJson = constraintsFromJson;
                this.delayDaysFromJson = delayDaysFromJson;
                this.version = version;
                this.installerUrl = installerUrl;
            }

            public override JsonReader<UpdateApiItem> Invoke(FSharpOption<DateTime> releaseDate)
            {
                return AutoOpens.readJson.Bind<FSharpOption<UpdateApiItemConstraints>, UpdateApiItem>(JsonR.optOptionField<UpdateApiItemConstraints>("constraints", constraintsFromJson), new ItemConstraintsBinder(delayDaysFromJson, version, installerUrl, releaseDate));
            }
        }

        /// <summary>
        /// Second step of the item reader. It receives the required installer URL and reads the
        /// optional "releaseDate" with JsonR.dateTime. Both nested readers travel on because later
        /// steps use them.
        /// </summary>
        [Serializable]
        internal sealed class ItemInstallerUrlBinder : FSharpFunc<string, JsonReader<UpdateApiItem>>
        {
            public JsonReader<UpdateApiItemConstraints> constraintsFromJson;
            public JsonReader<UpdateApiDelayDays> delayDaysFromJson;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Version version;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ItemInstallerUrlBinder(JsonReader<UpdateApiItemConstraints> constraintsFromJson, JsonReader<UpdateApiDelayDays> delayDaysFromJson, Version version)
            {
                this.constraintsFromJson = constraintsFromJson;
                this.delayDaysFromJson = delayDaysFromJson;
                this.version = version;
            }

            public override JsonReader<UpdateApiItem> Invoke(string installerUrl)
            {
                return AutoOpens.readJson.Bind<FSharpOption<DateTime>, UpdateApiItem>(JsonR.optOptionField<DateTime>("releaseDate", JsonR.dateTime), new ItemReleaseDateBinder(constraintsFromJson, delayDaysFromJson, version, installerUrl));
            }
        }

        /// <summary>
        /// First step of the item reader after the version. It stores the two nested readers for
        /// constraints and delayDays, which are used three and four steps later, and reads the
        /// required "installerUrl" string. Adding a field means inserting a binder into this chain
        /// and threading every earlier value through it.
        /// </summary>
        [Serializable]
        internal sealed class ItemVersionBinder : FSharpFunc<Version, JsonReader<UpdateApiItem>>
        {
            public JsonReader<UpdateApiItemConstraints> constraintsFromJson;
            public JsonReader<UpdateApiDelayDays> delayDaysFromJson;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ItemVersionBinder(JsonReader<UpdateApiItemConstraints> constraintsFromJson, JsonReader<UpdateApiDelayDays> delayDaysFromJson)
            {
                this.constraintsFromJson = constraintsFromJson;
                this.delayDaysFromJson = delayDaysFromJson;
            }

            public override JsonReader<UpdateApiItem> Invoke(Version version)
            {
                return AutoOpens.readJson.Bind<string, UpdateApiItem>(JsonR.@field<string>("installerUrl", JsonR.@string), new ItemInstallerUrlBinder(constraintsFromJson, delayDaysFromJson, version));
            }
        }

        /// <summary>
        /// Maps each experiment name in the user info to a JSON string for the request's
        /// "experiments" array.
        /// </summary>
        [Serializable]
        internal sealed class ExperimentJsonConverter : FSharpFunc<string, JsonValue>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ExperimentJsonConverter()
            {
            }

            public override JsonValue Invoke(string x)
            {
                return JsonValue.NewString(x);
            }
        }

        /// <summary>
        /// Maps each add-in name in the environment info to a JSON string for the "addins" array.
        /// </summary>
        [Serializable]
        internal sealed class AddinJsonConverter : FSharpFunc<string, JsonValue>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AddinJsonConverter()
            {
            }

            public override JsonValue Invoke(string x)
            {
                return JsonValue.NewString(x);
            }
        }

        /// <summary>
        /// Body of an async that completes at once with a stored value by calling the success
        /// continuation. FeedResponseHandler uses it through AsyncPrimitives.MakeAsync to return
        /// its already computed result.
        /// </summary>
        [Serializable]
        internal sealed class FeedItemAsyncReturn : FSharpFunc<AsyncActivation<FSharpOption<FSharpOption<UpdateApiItem>>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<FSharpOption<UpdateApiItem>> value;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FeedItemAsyncReturn(FSharpOption<FSharpOption<UpdateApiItem>> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<FSharpOption<UpdateApiItem>>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        [Serializable]
        internal sealed partial class FeedResponseHandler : FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>>>
        {
            /// <summary>
            /// Continuation that runs after the feed POST finishes. It turns the HTTP Result into a
            /// nested option: an outer None means loading or parsing failed and was logged,
            /// Some(None) means the feed was read but produced no item, and Some(Some item) carries
            /// the parsed item.
            /// </summary>
            [DebuggerNonUserCode]
            internal FeedResponseHandler(Elvera.Api.UpdateApi.UpdateApiClient @this)
            {
                this.@this = @this;
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Api.UpdateApi.UpdateApiClient @this;

            /// <summary>
            /// HTTP errors and parse errors both end up in loadedItem as Error. Only an Ok value
            /// turns into an outer Some.
            /// </summary>
            public override FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>> Invoke(Elvera.Batteries.Errors.Result<HttpResp, Exception> response)
            {
                this.@this.log.Debug<string>("Loading update feed - OK");
                Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception> loadedItem;

                if (response is Elvera.Batteries.Errors.Result<HttpResp, Exception>.Error httpError)
                {
                    loadedItem = Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception>.NewError(httpError.Item);
                }
                else
                {
                    Elvera.Batteries.Errors.Result<HttpResp, Exception>.Ok httpResponse = (Elvera.Batteries.Errors.Result<HttpResp, Exception>.Ok)response;
                    // Status check and JSON parsing both happen inside ParseHttpFeedResponse.
                    loadedItem = ParseHttpFeedResponse(this.@this, httpResponse.Item);
                }

                // Starts as None, so the error branch only has to log. The failure then shows as
                // an outer None rather than as an exception in the async.
                FSharpOption<FSharpOption<UpdateApiItem>> result = null;

                if (loadedItem is Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception>.Error loadError)
                {
                    // The exception is logged at Warn and dropped here, so callers of the async
                    // never see it.
                    LogLoadError(this.@this, loadError.Item);
                }
                else if (loadedItem is Elvera.Batteries.Errors.Result<FSharpOption<UpdateApiItem>, Exception>.Ok loaded)
                {
                    result = FSharpOption<FSharpOption<UpdateApiItem>>.Some(loaded.Item);
                }

                // Wraps the computed value in an async that completes synchronously.
                return AsyncPrimitives.MakeAsync(new FeedItemAsyncReturn(result));
            }
        }

        /// <summary>
        /// Async body that runs computation (the HTTP POST) and then passes its Result to binder,
        /// which is a FeedResponseHandler. It uses AsyncPrimitives.Bind with the caller's
        /// continuation context.
        /// </summary>
        [Serializable]
        internal sealed class FeedResponseBinder : FSharpFunc<AsyncActivation<FSharpOption<FSharpOption<UpdateApiItem>>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>>> binder;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FeedResponseBinder(FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation, FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<FSharpOption<UpdateApiItem>>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Builds the feed request when invoked. It logs the URL, assembles the JSON body from
        /// userInfo and envInfo, starts the POST through IHttpClientEx.PostJson on the client's
        /// http, and binds the reply to FeedResponseHandler. The returned async yields the nested
        /// option that FeedResponseHandler describes.
        /// </summary>
        [Serializable]
        internal sealed class FeedRequestBuilder : FSharpFunc<Unit, FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>>>
        {
            [DebuggerNonUserCode]
            internal FeedRequestBuilder(Elvera.Api.UpdateApi.UpdateApiClient @this, Uri feedUrl, UserInfo userInfo, EnvironmentInfo envInfo)
            {
                this.@this = @this;
                this.feedUrl = feedUrl;
                this.userInfo = userInfo;
                this.envInfo = envInfo;
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Api.UpdateApi.UpdateApiClient @this;
            public Uri feedUrl;
            public UserInfo userInfo;
            public EnvironmentInfo envInfo;

            public override FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>> Invoke(Unit unitVar)
            {
                this.@this.log.Debug<Uri>("Loading update feed from {0}", feedUrl);

                // Every pair is an option, so the optional institution can sit in the same list as
                // the other pairs. When there is no institution, this stays None for
                // JsonValue.ofOptPairs.
                FSharpOption<KeyValuePair<string, JsonValue>> institution = null;

                // _institution is an FSharpOption, where null means None, so .Value is read only
                // after this check.
                if (userInfo._institution != null)
                {
                    institution = Pair("institution", JsonValue.NewInteger(userInfo._institution.Value));
                }

                // Experiment names are sent as an array of JSON strings in list order.
                JsonValue experiments = ArrayValue(ListModule.Map<string, JsonValue>(new ExperimentJsonConverter(), userInfo._experiments));

                // Every string from envInfo goes through StringValue, so a null field is sent as a
                // JSON null under its key rather than making the build fail.
                JsonValue osInfo = ObjectValue(ListOf(
                    Pair("build", StringValue(envInfo._osVersionBuild))));

                JsonValue ieInfo = ObjectValue(ListOf(
                    Pair("version", StringValue(envInfo._ieVersion)),
                    Pair("fullVersion", StringValue(envInfo._ieFullVersion)),
                    Pair("emulationHKCU", StringValue(envInfo._ieEmulationHKCU)),
                    Pair("emulationHKLM", StringValue(envInfo._ieEmulationHKLM))));

                JsonValue officeInfo = ObjectValue(ListOf(
                    Pair("applicationName", StringValue(envInfo._officeApplicationName)),
                    Pair("productName", StringValue(envInfo._officeProductName)),
                    Pair("bitCapacity", StringValue(envInfo._officeBitCapacity)),
                    Pair("guid", StringValue(envInfo._officeGuid)),
                    Pair("fileVersion", StringValue(envInfo._officeFileVersion))));

                // releaseNumber is sent as a JSON integer. All the other .NET, IE, Office and OS
                // fields are sent as strings.
                JsonValue dotNetInfo = ObjectValue(ListOf(
                    Pair("version", StringValue(envInfo._dotNetVersion)),
                    Pair("releaseNumber", JsonValue.NewInteger(envInfo._dotNetReleaseNumber))));

                JsonValue addins = ArrayValue(ListModule.Map<string, JsonValue>(new AddinJsonConverter(), envInfo._addins));

                // Groups the five environment sections under one object. It is sent as "envInfo"
                // below.
                JsonValue environment = ObjectValue(ListOf(
                    Pair("osInfo", osInfo),
                    Pair("ieInfo", ieInfo),
                    Pair("officeInfo", officeInfo),
                    Pair("dotNetInfo", dotNetInfo),
                    Pair("addins", addins)));

                // Top-level request keys, in this order. "isTest" is sent as true on every request
                // from this builder.
                FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>> request = ListOf(
                    Pair("userId", StringValue(userInfo._userId)),
                    Pair("isPremium", JsonValue.NewBool(userInfo._isPremium)),
                    Pair("activeSub", JsonValue.NewBool(userInfo._activeSubscription)),
                    institution,
                    Pair("currentVersion", StringValue(userInfo._currentVersion)),
                    Pair("experiments", experiments),
                    Pair("isTest", JsonValue.NewBool(true)),
                    Pair("envInfo", environment));

                // Turns the option pairs into a JSON object and serializes it to the text of the
                // POST body.
                string reqJson = JsonValue.serialize(Elvera.Json.JsonValue.ofOptPairs(request));
                // The request is sent with an empty list of extra headers.
                FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation = Elvera.Http.IHttpClientEx.PostJson(this.@this.http, feedUrl, FSharpList<Tuple<string, string>>.Empty, reqJson);
                FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>>> binder = new FeedResponseHandler(this.@this);
                // The POST async and its handler are combined into one async through
                // FeedResponseBinder.
                return AsyncPrimitives.MakeAsync(new FeedResponseBinder(computation, binder));
            }

            /// <summary>
            /// Always returns Some, so every named pair is passed to ofOptPairs. Only the
            /// institution entry above can be None.
            /// </summary>
            private static FSharpOption<KeyValuePair<string, JsonValue>> Pair(string key, JsonValue value)
            {
                return FSharpOption<KeyValuePair<string, JsonValue>>.Some(new KeyValuePair<string, JsonValue>(key, value));
            }

            /// <summary>
            /// Maps a null .NET string to JsonValue.Null and wraps any other string, including an
            /// empty one, as a JSON string.
            /// </summary>
            private static JsonValue StringValue(string text)
            {
                return text == null ? JsonValue.Null : JsonValue.NewString(text);
            }

            /// <summary>
            /// Only a null list reference gives JsonValue.Null. An empty FSharpList is a non-null
            /// object and becomes an empty JSON array.
            /// </summary>
            private static JsonValue ArrayValue(FSharpList<JsonValue> items)
            {
                return items == null ? JsonValue.Null : JsonValue.NewArray(items);
            }

            /// <summary>
            /// Builds a JSON object from option pairs through JsonObject.ofOptPairs. It falls back
            /// to JsonValue.Null if that returns null.
            /// </summary>
            private static JsonValue ObjectValue(FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>> pairs)
            {
                JsonObject obj = JsonObject.ofOptPairs(pairs);
                return obj == null ? JsonValue.Null : JsonValue.NewObject(obj);
            }

            /// <summary>
            /// Copies the params array into an FSharpList in the same order, which keeps the keys
            /// in the order they are written at each call.
            /// </summary>
            private static FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>> ListOf(params FSharpOption<KeyValuePair<string, JsonValue>>[] pairs)
            {
                return ListModule.OfArray(pairs);
            }
        }

        /// <summary>
        /// Second half of a curried two-argument function over optional dates. It forwards the
        /// second argument to the inner function that DateFormatterFactory has already partly
        /// applied.
        /// </summary>
        [Serializable]
        internal sealed class DateFormatter : FSharpFunc<FSharpOption<DateTime>, string>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<DateTime>, string> innerFunc;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DateFormatter(FSharpFunc<FSharpOption<DateTime>, string> innerFunc)
            {
                this.innerFunc = innerFunc;
            }

            public override string Invoke(FSharpOption<DateTime> date)
            {
                return innerFunc.Invoke(date);
            }
        }

        /// <summary>
        /// First half of the curried pair. It applies the first optional date to innerFunc and
        /// wraps the remaining one-argument function in a DateFormatter.
        /// </summary>
        [Serializable]
        internal sealed class DateFormatterFactory : FSharpFunc<FSharpOption<DateTime>, FSharpFunc<FSharpOption<DateTime>, string>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<DateTime>, FSharpFunc<FSharpOption<DateTime>, string>> innerFunc;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DateFormatterFactory(FSharpFunc<FSharpOption<DateTime>, FSharpFunc<FSharpOption<DateTime>, string>> innerFunc)
            {
                this.innerFunc = innerFunc;
            }
            public override FSharpFunc<FSharpOption<DateTime>, string> Invoke(FSharpOption<DateTime> date)
            {
                FSharpFunc<FSharpOption<DateTime>, string> next = innerFunc.Invoke(date);
                return new DateFormatter(next);
            }
        }

        /// <summary>
        /// Evaluates one delay rule given as a pair of a day count and a failure time. It returns a
        /// one-element list holding CheckDelayDays' result when both parts are present, and an
        /// empty list otherwise. Because of that empty result, an incomplete rule adds no entry,
        /// and ApplyDelayDaysFilter treats an empty list as passing.
        /// </summary>
        [Serializable]
        internal sealed class DelayRuleEvaluator : FSharpFunc<Tuple<FSharpOption<int>, FSharpOption<DateTime>>, FSharpList<bool>>
        {
            [DebuggerNonUserCode]
            internal DelayRuleEvaluator(Elvera.Api.UpdateApi.UpdateApiClient @this, int randomDays)
            {
                this.@this = @this;
                this.randomDays = randomDays;
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Api.UpdateApi.UpdateApiClient @this;
            /// <summary>
            /// The random extra days are added to every rule's day count in CheckDelayDays.
            /// </summary>
            public int randomDays;

            public override FSharpList<bool> Invoke(Tuple<FSharpOption<int>, FSharpOption<DateTime>> rule)
            {
                // For example, (Some 7, None) gives an empty list, so the rule is skipped. (Some
                // 7, Some t) gives [CheckDelayDays(..., 7, t)].
                if (rule.Item1 != null && rule.Item2 != null)
                {
                    int daysCount = rule.Item1.Value;
                    DateTime failedAt = rule.Item2.Value;
                    return FSharpList<bool>.Cons(CheckDelayDays(this.@this, randomDays, daysCount, failedAt), FSharpList<bool>.Empty);
                }

                return FSharpList<bool>.Empty;
            }
        }

        /// <summary>
        /// Innermost link of the delay-log formatter chain. It forwards the final argument,
        /// randomDays, and returns the finished log string.
        /// </summary>
        [Serializable]
        internal sealed class IntFormatter : FSharpFunc<int, string>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<int, string> innerFunc;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IntFormatter(FSharpFunc<int, string> innerFunc)
            {
                this.innerFunc = innerFunc;
            }

            public override string Invoke(int randomDays)
            {
                return innerFunc.Invoke(randomDays);
            }
        }

        /// <summary>
        /// Fourth link. It applies delayDays and wraps what is left in an IntFormatter.
        /// </summary>
        [Serializable]
        internal sealed class CurriedIntFormatter : FSharpFunc<int, FSharpFunc<int, string>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<int, string>> innerFunc;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CurriedIntFormatter(FSharpFunc<int, FSharpFunc<int, string>> innerFunc)
            {
                this.innerFunc = innerFunc;
            }
            public override FSharpFunc<int, string> Invoke(int delayDays)
            {
                FSharpFunc<int, string> next = innerFunc.Invoke(delayDays);
                return new IntFormatter(next);
            }
        }

        /// <summary>
        /// Third link. It applies the comparison symbol and wraps what is left in a
        /// CurriedIntFormatter.
        /// </summary>
        [Serializable]
        internal sealed class StringFormatter : FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>> innerFunc;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StringFormatter(FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>> innerFunc)
            {
                this.innerFunc = innerFunc;
            }
            public override FSharpFunc<int, FSharpFunc<int, string>> Invoke(string comparison)
            {
                FSharpFunc<int, FSharpFunc<int, string>> next = innerFunc.Invoke(comparison);
                return new CurriedIntFormatter(next);
            }
        }

        /// <summary>
        /// Second link. It applies daysSinceFail and wraps what is left in a StringFormatter.
        /// </summary>
        [Serializable]
        internal sealed class IntStringFormatter : FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>> innerFunc;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IntStringFormatter(FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>> innerFunc)
            {
                this.innerFunc = innerFunc;
            }
            public override FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>> Invoke(int daysSinceFail)
            {
                FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>> next = innerFunc.Invoke(daysSinceFail);
                return new StringFormatter(next);
            }
        }

        /// <summary>
        /// Outermost link, created in CheckDelayDays around the printf function. It applies the
        /// status text and wraps the rest in an IntStringFormatter. Each link applies exactly one
        /// argument, so the five links cover the five format placeholders.
        /// </summary>
        [Serializable]
        internal sealed class DelayLogFormatter : FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>>> innerFunc;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DelayLogFormatter(FSharpFunc<string, FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>>> innerFunc)
            {
                this.innerFunc = innerFunc;
            }
            public override FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>> Invoke(string status)
            {
                FSharpFunc<int, FSharpFunc<string, FSharpFunc<int, FSharpFunc<int, string>>>> next = innerFunc.Invoke(status);
                return new IntStringFormatter(next);
            }
        }

        /// <summary>
        /// Predicate passed to ListModule.TryFind in ApplyDelayDaysFilter. It returns true exactly
        /// for a false input, which makes TryFind locate the first failed rule.
        /// </summary>
        [Serializable]
        internal sealed class BoolNegator : FSharpFunc<bool, bool>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal BoolNegator()
            {
            }

            public override bool Invoke(bool value)
            {
                return false == value;
            }
        }

        [Serializable]
        internal sealed partial class ReleaseItemFilter : FSharpFunc<UpdateApiItem, FSharpOption<UpdateApiItem>>
        {
            /// <summary>
            /// Decides whether a parsed item should be offered. An item with the same version as
            /// the client's configured current version gives None. Any other item goes to the
            /// client's failedRuleFilter together with both failure timestamps.
            /// </summary>
            [DebuggerNonUserCode]
            internal ReleaseItemFilter(Elvera.Api.UpdateApi.UpdateApiClient @this, FSharpOption<DateTime> installationFailed, FSharpOption<DateTime> loadingFailed)
            {
                this.@this = @this;
                this.installationFailed = installationFailed;
                this.loadingFailed = loadingFailed;
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Api.UpdateApi.UpdateApiClient @this;
            public FSharpOption<DateTime> installationFailed;
            public FSharpOption<DateTime> loadingFailed;

            /// <summary>
            /// The item is logged in full with %A before any check, so a rejected item still
            /// appears in the debug log.
            /// </summary>
            public override FSharpOption<UpdateApiItem> Invoke(UpdateApiItem item)
            {
                this.@this.log.Debug<string>(Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<Elvera.Api.Interfaces.UpdateApiItem, string>, Microsoft.FSharp.Core.Unit, string, string>("Release item found: %A")).Invoke(item));
                // GenericEqualityIntrinsic is F# structural equality. For Version this compares
                // the values, not the references.
                if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Version>(this.@this.updateConfig._currentVersion, item._version))
                {
                    this.@this.log.Debug<Version, Version>("Release item has the same version: {0} == {1}", item._version, this.@this.updateConfig._currentVersion);
                    return null;
                }

                // Only items with a different version reach failedRuleFilter, which gives the
                // final answer.
                return this.@this.failedRuleFilter(installationFailed, loadingFailed, item);
            }
        }

        [Serializable]
        internal sealed partial class ReleaseItemFilterBinder : FSharpFunc<FSharpOption<UpdateApiItem>, FSharpOption<UpdateApiItem>>
        {
            /// <summary>
            /// Handles the inner option of a loaded feed. A None is logged at Warn as "no release
            /// item", and a Some goes through a ReleaseItemFilter with the same client and failure
            /// times.
            /// </summary>
            [DebuggerNonUserCode]
            internal ReleaseItemFilterBinder(Elvera.Api.UpdateApi.UpdateApiClient @this, FSharpOption<DateTime> installationFailed, FSharpOption<DateTime> loadingFailed)
            {
                this.@this = @this;
                this.installationFailed = installationFailed;
                this.loadingFailed = loadingFailed;
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Api.UpdateApi.UpdateApiClient @this;
            public FSharpOption<DateTime> installationFailed;
            public FSharpOption<DateTime> loadingFailed;

            public override FSharpOption<UpdateApiItem> Invoke(FSharpOption<UpdateApiItem> item)
            {
                ReleaseItemFilter filter = new ReleaseItemFilter(this.@this, installationFailed, loadingFailed);
                if (item == null)
                {
                    this.@this.log.Warn<string>("There is no release item found");
                }

                // OptionModule.Bind calls the filter only for Some, so None stays None without any
                // further checks.
                return OptionModule.Bind<UpdateApiItem, UpdateApiItem>(filter, item);
            }
        }

        /// <summary>
        /// Completes an async at once with the filtered item, in the same way FeedItemAsyncReturn
        /// does for the nested option.
        /// </summary>
        [Serializable]
        internal sealed class ReleaseItemAsyncReturn : FSharpFunc<AsyncActivation<FSharpOption<UpdateApiItem>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<UpdateApiItem> value;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ReleaseItemAsyncReturn(FSharpOption<UpdateApiItem> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<UpdateApiItem>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        [Serializable]
        internal sealed partial class ReleaseItemFilterAsync : FSharpFunc<FSharpOption<FSharpOption<UpdateApiItem>>, FSharpAsync<FSharpOption<UpdateApiItem>>>
        {
            /// <summary>
            /// Continuation after the feed load. It flattens the nested option and filters it. An
            /// outer None, meaning the load failed and was already warned about, gives None with no
            /// further log. Some(None) gives None after the "no release item" warning. Some(Some
            /// item) gives whatever ReleaseItemFilter returns.
            /// </summary>
            [DebuggerNonUserCode]
            internal ReleaseItemFilterAsync(Elvera.Api.UpdateApi.UpdateApiClient @this, FSharpOption<DateTime> installationFailed, FSharpOption<DateTime> loadingFailed)
            {
                this.@this = @this;
                this.installationFailed = installationFailed;
                this.loadingFailed = loadingFailed;
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Api.UpdateApi.UpdateApiClient @this;
            public FSharpOption<DateTime> installationFailed;
            public FSharpOption<DateTime> loadingFailed;

            public override FSharpAsync<FSharpOption<UpdateApiItem>> Invoke(FSharpOption<FSharpOption<UpdateApiItem>> loadedItem)
            {
                // The outer Bind unwraps the load result, and ReleaseItemFilterBinder handles the
                // inner option.
                FSharpOption<UpdateApiItem> item = OptionModule.Bind<FSharpOption<UpdateApiItem>, UpdateApiItem>(new ReleaseItemFilterBinder(this.@this, installationFailed, loadingFailed), loadedItem);
                return AsyncPrimitives.MakeAsync(new ReleaseItemAsyncReturn(item));
            }
        }

        /// <summary>
        /// Async body that runs the feed-loading computation and passes its nested option to the
        /// filtering binder through AsyncPrimitives.Bind.
        /// </summary>
        [Serializable]
        internal sealed class ReleaseItemAsyncBinder : FSharpFunc<AsyncActivation<FSharpOption<UpdateApiItem>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<FSharpOption<UpdateApiItem>>, FSharpAsync<FSharpOption<UpdateApiItem>>> binder;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ReleaseItemAsyncBinder(FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>> computation, FSharpFunc<FSharpOption<FSharpOption<UpdateApiItem>>, FSharpAsync<FSharpOption<UpdateApiItem>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<UpdateApiItem>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry point of one update check. Invoked with unit, it asks the client's loadFeedItem
        /// for the feed item, then filters the result by version and by the installation and
        /// loading failure times. The async it returns yields the item to offer, or None.
        /// </summary>
        [Serializable]
        internal sealed class LoadUpdateAsync : FSharpFunc<Unit, FSharpAsync<FSharpOption<UpdateApiItem>>>
        {
            [DebuggerNonUserCode]
            internal LoadUpdateAsync(Elvera.Api.UpdateApi.UpdateApiClient @this, FSharpOption<DateTime> installationFailed, FSharpOption<DateTime> loadingFailed, UserInfo userInfo, EnvironmentInfo envInfo, Uri feedUrl)
            {
                this.@this = @this;
                this.installationFailed = installationFailed;
                this.loadingFailed = loadingFailed;
                this.userInfo = userInfo;
                this.envInfo = envInfo;
                this.feedUrl = feedUrl;
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Api.UpdateApi.UpdateApiClient @this;
            public FSharpOption<DateTime> installationFailed;
            public FSharpOption<DateTime> loadingFailed;
            public UserInfo userInfo;
            public EnvironmentInfo envInfo;
            public Uri feedUrl;

            public override FSharpAsync<FSharpOption<UpdateApiItem>> Invoke(Unit unitVar)
            {
                // Loading and filtering are joined through ReleaseItemAsyncBinder, so filtering
                // starts only after the load completes.
                FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>> computation = this.@this.loadFeedItem(feedUrl, userInfo, envInfo);
                FSharpFunc<FSharpOption<FSharpOption<UpdateApiItem>>, FSharpAsync<FSharpOption<UpdateApiItem>>> binder = new ReleaseItemFilterAsync(this.@this, installationFailed, loadingFailed);
                return AsyncPrimitives.MakeAsync(new ReleaseItemAsyncBinder(computation, binder));
            }
        }

        /// <summary>
        /// Completes an async at once with an already known optional item, in the same shape as
        /// ReleaseItemAsyncReturn.
        /// </summary>
        [Serializable]
        internal sealed class ItemOptionAsyncReturn : FSharpFunc<AsyncActivation<FSharpOption<UpdateApiItem>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<UpdateApiItem> item;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ItemOptionAsyncReturn(FSharpOption<UpdateApiItem> item)
            {
                this.item = item;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<UpdateApiItem>> ctxt)
            {
                return ctxt.OnSuccess(item);
            }
        }
    }
}
