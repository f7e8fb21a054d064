using System;
using AlertJson;
using Elvera.Api.Interfaces;
using Elvera.Http;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Api.UpdateApi
{
    /// <summary>
    /// Reads the update feed: it posts what it knows of the user and the machine to the feed's address and
    /// takes the release the feed answers with, unless that is the running version or a delay-days rule
    /// holds it back after a failed installation or loading.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class UpdateApiClient : IUpdateApiClient
    {
        internal IHttpClient http;

        internal UpdateConfig updateConfig;

        internal ILoggerEx log;

        public UpdateApiClient(UpdateConfig updateConfig, IHttpClient http)
        {
            this.updateConfig = updateConfig;
            this.http = http;
            this.log = Logging.Logging.GetLogger("Elvera.Api.UpdateApi");
        }

        public UpdateApiClient(UpdateConfig updateConfig) : this(updateConfig, new DefaultHttpClient())
        {
        }

        /// <summary>A release: its "version", "installerUrl", "releaseDate", "constraints", "delayDays" and "sha1".</summary>
        internal JsonReader<UpdateApiItem> fromJson
        {
            get
            {
                JsonReader<UpdateApiItemConstraints> constraintsFromJson = AutoOpens.readJson.Bind(
                    JsonR.optOptionField("dotnet", JsonR.Weak.@int), new UpdateFeedHelpers.WindowsConstraintsReader());
                JsonReader<UpdateApiDelayDays> delayDaysFromJson = AutoOpens.readJson.Bind(
                    JsonR.optOptionField("installationFailed", JsonR.Weak.@int), new UpdateFeedHelpers.DelayDaysReader());
                return AutoOpens.readJson.Bind(JsonR.@field("version", JsonR.version),
                    new UpdateFeedHelpers.ItemVersionBinder(constraintsFromJson, delayDaysFromJson));
            }
        }

        internal FSharpAsync<FSharpOption<FSharpOption<UpdateApiItem>>> loadFeedItem(Uri feedUrl, UserInfo userInfo, EnvironmentInfo envInfo)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new UpdateFeedHelpers.FeedRequestBuilder(this, feedUrl, userInfo, envInfo));
        }

        /// <summary>
        /// Keeps the item unless one of its delay-days rules fails: a rule holds an update back for its
        /// days, and a spread of up to two more days taken from the hardware id, after the failure it names.
        /// </summary>
        internal FSharpOption<UpdateApiItem> failedRuleFilter(FSharpOption<DateTime> installationFailed, FSharpOption<DateTime> loadingFailed, UpdateApiItem item)
        {
            FSharpOption<UpdateApiDelayDays> delayDays = item._delayDays;
            if (delayDays == null)
                return FSharpOption<UpdateApiItem>.Some(item);
            int randomDays = (int)(this.updateConfig._hardwareId % 3UL);
            FSharpList<Tuple<FSharpOption<int>, FSharpOption<DateTime>>> rules = FSharpList<Tuple<FSharpOption<int>, FSharpOption<DateTime>>>.Cons(
                new Tuple<FSharpOption<int>, FSharpOption<DateTime>>(delayDays.Value.InstallationFailed, installationFailed),
                FSharpList<Tuple<FSharpOption<int>, FSharpOption<DateTime>>>.Cons(
                    new Tuple<FSharpOption<int>, FSharpOption<DateTime>>(delayDays.Value.LoadingFailed, loadingFailed),
                    FSharpList<Tuple<FSharpOption<int>, FSharpOption<DateTime>>>.Empty));
            FSharpList<bool> results = ListModule.Collect(new UpdateFeedHelpers.DelayRuleEvaluator(this, randomDays), rules);
            return UpdateFeedHelpers.KeepItemIf(item, UpdateFeedHelpers.ApplyDelayDaysFilter(this, results));
        }

        FSharpAsync<FSharpOption<UpdateApiItem>> IUpdateApiClient.CheckForUpdates()
        {
            return ((IUpdateApiClient)this).CheckForUpdates(null, null,
                new UserInfo(null, false, false, null, this.updateConfig._currentVersion.ToString(), FSharpList<string>.Empty),
                new EnvironmentInfo(null, null, null, null, null, null, null, null, null, null, null, null, null, 0, FSharpList<string>.Empty));
        }

        FSharpAsync<FSharpOption<UpdateApiItem>> IUpdateApiClient.CheckForUpdates(FSharpOption<DateTime> installationFailed, FSharpOption<DateTime> loadingFailed, UserInfo userInfo, EnvironmentInfo envInfo)
        {
            Uri feedUrl = new Uri(this.updateConfig._updateUrl);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new UpdateFeedHelpers.LoadUpdateAsync(this, installationFailed, loadingFailed, userInfo, envInfo, feedUrl));
        }
    }
}
