// The stand-in's state: accounts (anonymous ones too), the sessions their cookies name, and the
// codes of browser sign-in. Time is the store's clock, which a test may move on (Advance) to let
// a session expire.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace AuthServer
{
    public sealed class Account
    {
        public string Id { get; set; }
        public bool Anonymous { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>How the account signs in: "email", "google", "facebook" or "oauth"; null when anonymous.</summary>
        public string LoginType { get; set; }
        public List<string> Groups { get; } = new List<string>();
        public List<string> ExperimentGroups { get; } = new List<string>();
        /// <summary>The configurations (JSON) of those experiment groups that have one, by group.</summary>
        public Dictionary<string, string> ExperimentConfigs { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> Props { get; } = new Dictionary<string, string>();
        public int FailedLogins { get; set; }
    }

    public sealed class Session
    {
        public string Token { get; set; }
        public string Csrf { get; set; }
        public string Tdi { get; set; }
        public string Policy { get; set; }
        public Account Account { get; set; }
        public DateTime Expires { get; set; }
        public bool Revoked { get; set; }
    }

    public sealed class AuthCode
    {
        public Account Account { get; set; }
        public string Challenge { get; set; }
        public string ClientId { get; set; }
        public DateTime Expires { get; set; }
    }

    public sealed class AuthStore
    {
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, AuthCode> codes = new Dictionary<string, AuthCode>();
        private TimeSpan offset;

        public List<Account> Accounts { get; } = new List<Account>();

        /// <summary>How long a session token lasts before it has to be renewed.</summary>
        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(1);

        /// <summary>How long after it expired a token may still be renewed (then it is refused).</summary>
        public TimeSpan RenewalWindow { get; set; } = TimeSpan.FromDays(30);

        /// <summary>Failed password sign-ins of one account before the service answers "too many attempts".</summary>
        public int MaxFailedLogins { get; set; } = 5;

        public DateTime Now => DateTime.UtcNow + offset;

        public void Advance(TimeSpan time) => offset += time;

        public static string NewToken() => Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");

        public Account FindByEmail(string email) => Accounts.FirstOrDefault(a => !a.Anonymous && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));

        public Account NewAccount(bool anonymous, string email, string password, string loginType)
        {
            var account = new Account { Id = (Accounts.Count + 1000).ToString(), Anonymous = anonymous, Email = email, Password = password, LoginType = loginType };
            Accounts.Add(account);
            return account;
        }

        /// <summary>A new session of the account, on the device tdi names (a device that sends none, or an empty one, gets one).</summary>
        public Session Open(Account account, string tdi, string policy)
        {
            var session = new Session { Token = NewToken(), Csrf = NewToken(), Tdi = string.IsNullOrEmpty(tdi) ? NewToken() : tdi, Policy = policy ?? "standard", Account = account, Expires = Now + TokenLifetime };
            sessions[session.Token] = session;
            return session;
        }

        /// <summary>The live session that token names: null when it is unknown, revoked or past renewal.</summary>
        public Session Find(string token)
        {
            if (token == null || !sessions.TryGetValue(token, out var session) || session.Revoked)
                return null;
            return Now > session.Expires + RenewalWindow ? null : session;
        }

        /// <summary>A session whose token expired gets a new token (the old one is refused from now on); others stay.</summary>
        public Session Renew(Session session)
        {
            if (Now <= session.Expires)
                return session;
            session.Revoked = true;
            var renewed = new Session { Token = NewToken(), Csrf = session.Csrf, Tdi = session.Tdi, Policy = session.Policy, Account = session.Account, Expires = Now + TokenLifetime };
            sessions[renewed.Token] = renewed;
            return renewed;
        }

        public void Revoke(Session session) => session.Revoked = true;

        public string NewCode(Account account, string challenge, string clientId)
        {
            var code = NewToken();
            codes[code] = new AuthCode { Account = account, Challenge = challenge, ClientId = clientId, Expires = Now + TimeSpan.FromMinutes(10) };
            return code;
        }

        /// <summary>
        /// The account of a browser sign-in's code, once: the code must be unused and fresh, the
        /// verifier's S256 must be the challenge the browser brought (RFC 7636), and the client the same.
        /// </summary>
        public Account Redeem(string code, string verifier, string clientId)
        {
            if (code == null || !codes.TryGetValue(code, out var issued))
                return null;
            codes.Remove(code);
            if (Now > issued.Expires || verifier == null || S256(verifier) != issued.Challenge)
                return null;
            return issued.ClientId == null || issued.ClientId == clientId ? issued.Account : null;
        }

        public static string S256(string verifier)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.ASCII.GetBytes(verifier))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
