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

    internal FSharpAsync<FSharpOption<T>> getByUrl<T>(AuthDetails auth, string url, JsonReader<T> jsonReader) {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<T>>(
          new SubscriptionHelpers.FetchSubscriptionFunc<T>(this, auth, url, jsonReader));
    }
  }
}
