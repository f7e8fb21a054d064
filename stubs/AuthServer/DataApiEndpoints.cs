// Stand-in for the data API (the add-in's DapiApiConfig.CreateFromBaseUrl paths under /dapi): the
// signed-in session's user properties (props/v2, a flat object of strings; one property at
// props/v2/<name>, written by PUT with the value as the body) and its experiment groups (mimic),
// with the configurations of those groups that have one.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AuthServer
{
    public static class DataApiEndpoints
    {
        public const string Base = "/dapi";

        public static void Register(AuthHttpServer server)
        {
            var store = server.Store;
            server.Map("GET", Base + "/props/v2", r => WithSession(store, r, s => Reply.Json(200, s.Account.Props)));
            server.Map("GET", Base + "/props/v2", r => WithSession(store, r, s => s.Account.Props.TryGetValue(r.PathRest, out var value)
                ? new Reply(200, JsonConvert.SerializeObject(value))
                : Reply.Json(404, new { error = "no such property" })), prefix: true);
            server.Map("PUT", Base + "/props/v2", r => WithSession(store, r, s =>
            {
                s.Account.Props[r.PathRest] = r.Body;
                return Reply.Json(200, new { });
            }), prefix: true);
            server.Map("GET", Base + "/mimic", r => WithSession(store, r, s => Reply.Json(200, new
            {
                groups = s.Account.ExperimentGroups,
                configs = s.Account.ExperimentConfigs.ToDictionary(config => config.Key, config => JToken.Parse(config.Value)),
            })));
        }

        private static Reply WithSession(AuthStore store, ReceivedRequest r, System.Func<Session, Reply> answer)
        {
            var session = AuthApiEndpoints.SessionOf(store, r);
            return session == null ? Reply.Json(401, new { error = "FAILURE" }) : answer(session);
        }
    }
}
