/*
 * Implements the DAPI client over an HTTP client, config and logger, which getByUrl hands to a
 * fetch closure together with the JSON reader.
 */
namespace Elvera.Api.DapiApi
{
    public class DapiClient : Api.Interfaces.IDapiApiClient
    {
        internal Http.IHttpClient http;
        internal DapiApiConfig config;
        internal Logging.ILoggerEx log;

        internal Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.FSharpOption<T>> getByUrl<T>(Interfaces.AuthDetails auth, string url, Json.JsonReader<T> jsonReader) {
            var client = this;
            // Delay runs nothing now; the closure runs each time the returned async is started.
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                       new Closures.FetchHelpers.CookieFetchThunk<T>(client, auth, url, jsonReader));
        }
    }
}
