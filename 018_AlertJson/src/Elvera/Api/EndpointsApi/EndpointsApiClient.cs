using System;
using Elvera.Api.Interfaces;
using Microsoft.FSharp.Core;

namespace Elvera.Api.EndpointsApi
{
    /// <summary>The addresses of the web pages the add-in opens: the upgrade page, the profile pages and the account, help and legal pages, through the redirect service.</summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class EndpointsApiClient : IEndpointsApiClient
    {
        internal EndpointsApiConfig config;

        public EndpointsApiClient(EndpointsApiConfig config)
        {
            this.config = config;
        }

        private Uri redirect(string page, string query)
        {
            return new Uri(this.config.RedirectUrl.TrimEnd('/') + "/" + page + "?" + query + "&client_version=" + Uri.EscapeDataString(this.config.ClientVersion ?? ""));
        }

        Uri IEndpointsApiClient.GetUpgradeUrl(string userId, FSharpOption<string> limitedAuthKey, string extraPreEscaped, string lensedAlerts)
        {
            string query = "user_id=" + Uri.EscapeDataString(userId ?? "") + (limitedAuthKey == null ? "" : "&key=" + Uri.EscapeDataString(limitedAuthKey.Value))
                + (string.IsNullOrEmpty(lensedAlerts) ? "" : "&alerts=" + Uri.EscapeDataString(lensedAlerts)) + (extraPreEscaped ?? "");
            return redirect("upgrade", query);
        }

        Uri IEndpointsApiClient.GetProfileUrl(EditorRedirectParams redirectTo, string userId)
        {
            return redirect("profile", "page=" + Elvera.Batteries.Union.UnionExt.toString(redirectTo) + "&user_id=" + Uri.EscapeDataString(userId ?? ""));
        }

        Uri IEndpointsApiClient.Register => redirect("signup", "");

        Uri IEndpointsApiClient.ForgotMyPassword => redirect("resetpassword", "");

        Uri IEndpointsApiClient.HelpCenter => redirect("help", "");

        Uri IEndpointsApiClient.HelpSupport => redirect("support", "");

        Uri IEndpointsApiClient.Faq => redirect("faq", "");

        Uri IEndpointsApiClient.Browsers => redirect("browsers", "");

        Uri IEndpointsApiClient.TermsOfServices => redirect("terms", "");

        Uri IEndpointsApiClient.ElveraForBusinessUrl => redirect("business", "");
    }
}
