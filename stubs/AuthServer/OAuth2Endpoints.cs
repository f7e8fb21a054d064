// Stand-in for the desktop's OAuth2 endpoints (under /oauth2): the exchange of an auth service
// session (its bramemex token and the device's tdi) for OAuth2 tokens, their renewal by refresh
// token, and the user they stand for (userinfo: read with the access token, or with the session's
// tokens as headers, which also renews the session; a field of the user written). OAuth2 tokens
// hold only as long as the session they were exchanged from: once it is revoked (signed out) they
// are refused, as are expired access tokens and used refresh tokens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace AuthServer
{
    public sealed class OAuth2Grant
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime Expires { get; set; }
        public Session Session { get; set; }
        public string ClientId { get; set; }
        public bool Used { get; set; }
    }

    /// <summary>The OAuth2 tokens that a store's sessions were exchanged for.</summary>
    public sealed class OAuth2Grants
    {
        public List<OAuth2Grant> Issued { get; } = new List<OAuth2Grant>();

        /// <summary>How long an access token lasts (the answer's expires_in, in whole seconds).</summary>
        public TimeSpan AccessTokenLifetime { get; set; } = TimeSpan.FromHours(1);
    }

    public static class OAuth2Endpoints
    {
        public const string Base = "/oauth2";

        private static readonly ConditionalWeakTable<AuthStore, OAuth2Grants> grants = new ConditionalWeakTable<AuthStore, OAuth2Grants>();

        public static OAuth2Grants GrantsOf(AuthStore store) => grants.GetValue(store, _ => new OAuth2Grants());

        public static void Register(AuthHttpServer server)
        {
            var store = server.Store;
            server.Map("POST", Base + "/exchange", r => Exchange(store, r));
            server.Map("POST", Base + "/token", r => Refresh(store, r));
            server.Map("GET", Base + "/userinfo", r => UserInfo(store, r));
            server.Map("POST", Base + "/userinfo", r => SaveFields(store, r));
        }

        /// <summary>The session that the request's bearer access token stands for, if token and session are live.</summary>
        public static Session SessionOfBearer(AuthStore store, ReceivedRequest r)
        {
            var authorization = r.Headers["Authorization"];
            if (authorization == null || !authorization.StartsWith("Bearer ", StringComparison.Ordinal))
                return null;
            var token = authorization.Substring("Bearer ".Length);
            var grant = GrantsOf(store).Issued.FirstOrDefault(g => g.AccessToken == token);
            return grant == null || store.Now > grant.Expires || grant.Session.Revoked ? null : grant.Session;
        }

        private static Reply InvalidGrant() => Reply.Json(401, new { error = "invalid_grant" });

        private static Reply Issue(AuthStore store, Session session, string clientId)
        {
            var lifetime = GrantsOf(store).AccessTokenLifetime;
            var grant = new OAuth2Grant { AccessToken = AuthStore.NewToken(), RefreshToken = AuthStore.NewToken(), Expires = store.Now + lifetime, Session = session, ClientId = clientId };
            GrantsOf(store).Issued.Add(grant);
            return Reply.Json(200, new { access_token = grant.AccessToken, refresh_token = grant.RefreshToken, expires_in = (int) lifetime.TotalSeconds, token_type = "Bearer" });
        }

        /// <summary>A live session's token, with its own device id, for new OAuth2 tokens.</summary>
        private static Reply Exchange(AuthStore store, ReceivedRequest r)
        {
            var form = r.Form;
            var session = store.Find(form["bramemex"]);
            if (session == null || session.Tdi != form["tdi"])
                return InvalidGrant();
            return Issue(store, session, form["client_id"]);
        }

        /// <summary>A refresh token renews once, for the client it was issued to, while its session is live.</summary>
        private static Reply Refresh(AuthStore store, ReceivedRequest r)
        {
            var form = r.Form;
            if (form["grant_type"] != "refresh_token")
                return Reply.Json(400, new { error = "unsupported_grant_type" });
            var grant = GrantsOf(store).Issued.FirstOrDefault(g => g.RefreshToken == form["refresh_token"]);
            if (grant == null || grant.Used || grant.Session.Revoked || grant.ClientId != form["client_id"])
                return InvalidGrant();
            grant.Used = true;
            return Issue(store, grant.Session, grant.ClientId);
        }

        private static Reply UserInfo(AuthStore store, ReceivedRequest r)
        {
            var session = SessionOfBearer(store, r);
            if (session != null)
                return new Reply(200, UserJson(session.Account).ToString());
            session = store.Find(r.Headers["bramemex"]);
            if (session == null)
                return InvalidGrant();
            session = store.Renew(session);
            return AuthApiEndpoints.WithSessionCookies(new Reply(200, UserJson(session.Account).ToString()), session);
        }

        private static Reply SaveFields(AuthStore store, ReceivedRequest r)
        {
            var session = SessionOfBearer(store, r);
            if (session == null)
                return InvalidGrant();
            var form = r.Form;
            foreach (var field in form.AllKeys)
                session.Account.Props[field] = form[field];
            return Reply.Json(200, new { });
        }

        /// <summary>An anonymous account's id starts with "-".</summary>
        private static JObject UserJson(Account account) => new JObject
        {
            ["id"] = account.Anonymous ? "-" + account.Id : account.Id,
            ["email"] = account.Email,
            ["anonymous"] = account.Anonymous,
            ["premium"] = account.Groups.Contains("premium")
        };
    }
}
