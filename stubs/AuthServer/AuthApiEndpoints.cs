// Stand-in for the auth service (the add-in's AuthApiConfig.CreateFromBaseUrl paths under /auth):
// anonymous sessions, sign-in by password, Google token or browser code, the user's JSON, sign-out,
// groups, the limited login key and the desktop's custom user data (user/sync); the sign-in page
// of browser sign-in and of the add-in's Google/Facebook sign-in window; and the desktop's blocked-country notice (/blocked). A session is its
// cookies: bramemex (the token), csrf-token (to be sent back as the X-CSRF-Token header of each
// POST), tdi (the device) and elvera-auth-policy.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace AuthServer
{
    public static class AuthApiEndpoints
    {
        public const string Base = "/auth";

        public static void Register(AuthHttpServer server)
        {
            var store = server.Store;
            server.Map("GET", Base + "/user/oranonymous", r => UserOrAnonymous(store, r));
            server.Map("GET", Base + "/user", r => User(store, r));
            server.Map("POST", Base + "/api/login", r => LogIn(store, r));
            server.Map("POST", Base + "/api/unified-login/code/exchange", r => CodeExchange(store, r));
            server.Map("POST", Base + "/logout", r => LogOut(store, r));
            server.Map("POST", Base + "/user/group", r => WithPostedSession(store, r, s => AddGroup(s, r)));
            server.Map("POST", Base + "/user/sync", r => WithPostedSession(store, r, s => SyncUserData(s, r)));
            server.Map("POST", Base + "/user/limited/login/key", r => WithPostedSession(store, r, s => Reply.Json(200, new { limitedLoginKey = AuthStore.NewToken() })));
            server.Map("GET", Base + "/signin", r => SignInPage(store, r));
            server.Map("GET", "/blocked", r => BlockedCountry(store, r));
        }

        /// <summary>The session that the request's bramemex cookie (or header), or its OAuth2 bearer token, names, if it is live.</summary>
        public static Session SessionOf(AuthStore store, ReceivedRequest r) => store.Find(r.Cookie("bramemex") ?? r.Headers["bramemex"]) ?? OAuth2Endpoints.SessionOfBearer(store, r);

        /// <summary>The signed-in user's JSON (AuthUserData's fields) with the session's cookies.</summary>
        public static Reply UserReply(Session session)
        {
            var account = session.Account;
            var user = new JObject
            {
                ["id"] = account.Id,
                ["anonymous"] = account.Anonymous,
                ["type"] = "Free",
                ["confirmed"] = !account.Anonymous,
                ["freemium"] = account.Groups.Contains("freemium"),
                ["email"] = account.Email,
                ["loginType"] = account.LoginType,
                ["groups"] = new JArray(account.Groups),
                ["settings"] = JObject.FromObject(account.Props),
                ["managedModeInfo"] = new JObject { ["compliant"] = true }
            };
            return WithSessionCookies(new Reply(200, user.ToString()), session);
        }

        public static Reply WithSessionCookies(Reply reply, Session session)
        {
            return reply.WithCookie("bramemex", session.Token).WithCookie("csrf-token", session.Csrf)
                .WithCookie("tdi", session.Tdi).WithCookie("elvera-auth-policy", session.Policy);
        }

        private static Reply NotAuthorized(string reason) => Reply.Json(401, new { error = reason });

        /// <summary>The user of a live session (renewed if its token expired); else a new anonymous session.</summary>
        private static Reply UserOrAnonymous(AuthStore store, ReceivedRequest r)
        {
            var session = SessionOf(store, r);
            session = session == null ? store.Open(store.NewAccount(true, null, null, null), r.Cookie("tdi"), null) : store.Renew(session);
            return UserReply(session);
        }

        /// <summary>The user of a live session (renewed if its token expired); a refused token is a 401.</summary>
        private static Reply User(AuthStore store, ReceivedRequest r)
        {
            var session = SessionOf(store, r);
            return session == null ? NotAuthorized("FAILURE") : UserReply(store.Renew(session));
        }

        /// <summary>A POST needs a live session and its CSRF token in the X-CSRF-Token header.</summary>
        private static Reply WithPostedSession(AuthStore store, ReceivedRequest r, Func<Session, Reply> answer)
        {
            var session = SessionOf(store, r);
            if (session == null)
                return NotAuthorized("FAILURE");
            return r.Headers["X-CSRF-Token"] != session.Csrf ? Reply.Json(403, new { error = "FAILURE" }) : answer(session);
        }

        private static Reply SignedIn(AuthStore store, Session from, Account account)
        {
            return WithSessionCookies(Reply.Json(200, new { }), store.Open(account, from.Tdi, from.Policy));
        }

        /// <summary>Password sign-in (an unknown e-mail is 404, too many failures 429) or Google sign-in (the token stands for the Google account).</summary>
        private static Reply LogIn(AuthStore store, ReceivedRequest r)
        {
            return WithPostedSession(store, r, session =>
            {
                var body = JObject.Parse(r.Body);
                if (body["google_login"] is JObject google)
                {
                    var token = (string) google["access_token"];
                    if (string.IsNullOrEmpty(token))
                        return NotAuthorized("FAILURE");
                    var googleAccount = store.Accounts.FirstOrDefault(a => a.LoginType == "google" && a.Password == token) ?? store.NewAccount(false, null, token, "google");
                    return SignedIn(store, session, googleAccount);
                }
                var login = (JObject) body["email_login"];
                var account = store.FindByEmail((string) login["email"]);
                if (account == null)
                    return Reply.Json(404, new { error = "FAILURE" });
                if (account.LoginType != "email" && account.LoginType != "oauth")
                    return NotAuthorized(account.LoginType == "google" ? "USE_GOOGLE_LOGIN" : "FAILURE");
                if (account.FailedLogins >= store.MaxFailedLogins)
                    return Reply.Json(429, new { error = "FAILURE" });
                if (account.Password != (string) login["password"])
                {
                    account.FailedLogins++;
                    return NotAuthorized("FAILURE");
                }
                account.FailedLogins = 0;
                return SignedIn(store, session, account);
            });
        }

        /// <summary>The code of browser sign-in, with the PKCE verifier of its challenge, for a signed-in session.</summary>
        private static Reply CodeExchange(AuthStore store, ReceivedRequest r)
        {
            return WithPostedSession(store, r, session =>
            {
                var body = JObject.Parse(r.Body);
                var account = store.Redeem((string) body["code"], (string) body["code_verifier"], (string) body["client_id"]);
                return account == null ? NotAuthorized("FAILURE") : SignedIn(store, session, account);
            });
        }

        private static Reply LogOut(AuthStore store, ReceivedRequest r)
        {
            return WithPostedSession(store, r, session =>
            {
                store.Revoke(session);
                return Reply.Json(200, new { }).WithCookie("bramemex", "", true).WithCookie("csrf-token", "", true);
            });
        }

        private static Reply AddGroup(Session session, ReceivedRequest r)
        {
            var group = r.Form["group"];
            if (string.IsNullOrEmpty(group))
                return Reply.Json(400, new { error = "no group" });
            if (!session.Account.Groups.Contains(group))
                session.Account.Groups.Add(group);
            return Reply.Json(200, new { });
        }

        /// <summary>The desktop's custom fields of the user's data (a JSON object), kept with the user's properties.</summary>
        private static Reply SyncUserData(Session session, ReceivedRequest r)
        {
            foreach (var field in JObject.Parse(r.Body).Properties())
                session.Account.Props[field.Name] = (string) field.Value;
            return Reply.Json(200, new { });
        }

        /// <summary>
        /// The page the browser signs in on (the add-in's OAuthSigninUrl with client_id and
        /// code_challenge), after the user's step: the e-mail and password they gave (a new e-mail
        /// signs up). It redirects to the client's callback (redirect_uri, else elvera://oauth) with
        /// the code and the challenge, as the client's callback expects. The challenge is S256 (RFC 7636).
        /// </summary>
        private static Reply SignInPage(AuthStore store, ReceivedRequest r)
        {
            var provider = r.Query["provider"];
            if (provider == "google" || provider == "facebook")
                return SocialSignInPage(store, r, provider);
            var challenge = r.Query["code_challenge"];
            var redirect = r.Query["redirect_uri"] ?? "elvera://oauth";
            var email = r.Query["email"];
            if (string.IsNullOrEmpty(challenge) || (r.Query["code_challenge_method"] ?? "S256") != "S256" || string.IsNullOrEmpty(email))
                return new Reply(400, "code_challenge (S256) and email are needed", "text/plain");
            var account = store.FindByEmail(email) ?? store.NewAccount(false, email, r.Query["password"], "oauth");
            if (account.Password != r.Query["password"])
                return new Reply(401, "wrong e-mail or password", "text/plain");
            var code = store.NewCode(account, challenge, r.Query["client_id"]);
            var location = redirect + (redirect.Contains("?") ? "&" : "?") + "code=" + Uri.EscapeDataString(code) + "&code_challenge=" + Uri.EscapeDataString(challenge);
            return new Reply(302, "", "text/plain") { Location = location };
        }

        /// <summary>
        /// The same page in the add-in's Google/Facebook sign-in window (provider), after the user's
        /// step at the provider: the e-mail of their account there (a new one signs up). It ends at
        /// elvera://social, where the window reads the result: for Google the account's access token
        /// (the token the login's google_login stands for), for Facebook the session the service
        /// opened for the account (its bramemex, csrf-token and tdi).
        /// </summary>
        private static Reply SocialSignInPage(AuthStore store, ReceivedRequest r, string provider)
        {
            var email = r.Query["email"];
            if (string.IsNullOrEmpty(email))
                return new Reply(400, "email is needed", "text/plain");
            var account = store.Accounts.FirstOrDefault(a => a.LoginType == provider && a.Email == email) ?? store.NewAccount(false, email, AuthStore.NewToken(), provider);
            var session = provider == "google" ? null : store.Open(account, r.Cookie("tdi"), null);
            var result = session == null ? "access_token=" + account.Password : "bramemex=" + session.Token + "&csrf-token=" + session.Csrf + "&tdi=" + session.Tdi;
            return new Reply(302, "", "text/plain") { Location = "elvera://social?" + result };
        }

        /// <summary>The desktop's notice that a user of a blocked country signed in: its tokens come as headers.</summary>
        private static Reply BlockedCountry(AuthStore store, ReceivedRequest r)
        {
            var session = SessionOf(store, r);
            return session == null ? NotAuthorized("FAILURE") : Reply.Json(200, new { });
        }
    }
}
