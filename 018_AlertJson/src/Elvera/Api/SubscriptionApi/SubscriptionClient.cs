/*
 * Reads a user's subscription settings as an F# async. The interface method passes the configured
 * subscription URL and the JSON reader for the data type to getByUrl, which wraps a fetch function
 * built around this client, the auth details, the URL and the reader.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using Elvera.Logging;
using Elvera.Json;
using Elvera.Api.Interfaces;
using AlertJson;

namespace Elvera.Api.SubscriptionApi
{
  [Serializable]
  public class SubscriptionClient : ISubscriptionApiClient
  {
    internal IHttpClient http;
    internal SubscriptionApiConfig config;
    internal ILoggerEx log;

    public SubscriptionClient(SubscriptionApiConfig config, IHttpClient http) {
      this.config = config;
      this.http = http;
      this.log = Logging.Logging.GetLogger("Elvera.Api.SubscriptionApi");
    }

    /// <summary>The user's subscription, or None when it cannot be read.</summary>
    FSharpAsync<FSharpOption<Data.SubscriptionUserData>> ISubscriptionApiClient.GetUserSubscriptionSettings(AuthDetails auth) {
      return getByUrl(auth, config._subscriptionUrl, Data.SubscriptionUserData.jsonReader);
    }

    internal FSharpAsync<FSharpOption<T>> getByUrl<T>(AuthDetails auth, string url, JsonReader<T> jsonReader) {
      // Delay defers the work: no fetch happens until the returned async is started, and each
      // start calls the fetch function again.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<T>>(
          new SubscriptionHelpers.FetchSubscriptionFunc<T>(this, auth, url, jsonReader));
    }
  }
}
