using System;
using AuthFlows;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.DapiApi
{
    /// <summary>
    /// The add-in's client of the data API: reads the signed-in user's properties and experiment
    /// groups with the session's cookies. None when they could not be had (logged).
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class DapiClient : IDapiApiClient
    {
        internal DapiApiConfig config;
        internal IHttpClient http;
        internal ILoggerEx log;

        public DapiClient(DapiApiConfig config, IHttpClient http)
        {
            this.config = config;
            this.http = http;
            this.log = Logging.Logging.GetLogger("Elvera.Auth.DapiApi.DapiClient");
        }

        /// <summary>Nothing runs until the returned async is started; each start asks again.</summary>
        internal FSharpAsync<FSharpOption<T>> getByUrl<T>(AuthDetails auth, string url, JsonReader<T> jsonReader)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new DapiFetchContinuations.CookieFetch<T> { @this = this, auth = auth, url = url, jsonReader = jsonReader });
        }

        FSharpAsync<FSharpOption<Settings>> IDapiApiClient.GetUserProps(AuthDetails auth)
        {
            return this.getByUrl(auth, this.config.userPropsUrl, Settings.jsonReader);
        }

        FSharpAsync<FSharpOption<DapiUserData>> IDapiApiClient.GetUserExperimentalSettings(AuthDetails auth)
        {
            return this.getByUrl(auth, this.config.mimicUrl, DapiUserData.jsonReader);
        }
    }
}
