/*
 * Declares an internal OAuth2 session contract over IAuthSession: it builds an authorize URI from
 * a code challenge and state, and authorizes with a code verifier and one-time code. Its tokens
 * are exposed as an Option.
 */
using System;
using System.Threading.Tasks;
using Elvera.Http;
using Elvera.Services.Auth.Data;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.OAuth2.Models;
using LanguageExt;

namespace Elvera.Services.Auth.Interfaces
{
    internal interface IOAuth2AuthSession : IAuthSession
    {
        Option<OAuth2Tokens> OAuth2Tokens { get; }
        Task<AuthResult> Authorize(String codeVerifier, String oneTimeAuthorizationCode);
        Task<AuthResult> StartAuthAsync();
        Task LogOutAsync();
        String GetAuthorizeUri(String codeChallenge, String state);
        IHttpRequestAuthorizer CreateHttpRequestAuthorizer();
    }
}
