using System;
using System.Text.RegularExpressions;
using Elvera.Auth;
using Xunit;

namespace Elvera.Tests.Auth
{
    public class OAuthPkceTests
    {
        [Fact]
        public void VerifierAndChallengeFollowRfc7636()
        {
            using (var oauth = new OAuth())
            {
                var verifier = oauth.GenerateRandomCodeVerifier();
                // 43..128 characters of the unreserved set, no padding.
                Assert.Matches(new Regex("^[A-Za-z0-9._~-]{43,128}$"), verifier);
                Assert.NotEqual(verifier, oauth.GenerateRandomCodeVerifier());
                // RFC 7636 appendix B: S256 of the example verifier.
                Assert.Equal("E9Melhoa2OwvFrEMTJguCHaoeK1t8URWbuGJSstw-cM",
                    oauth.CalculateCodeChallenge("dBjftJeZ4CVP-mB92K27uhbUJU1p1r_wW1gFWFOEjXk"));
            }
        }

        [Fact]
        public void OAuthUrlParsesIntoCodesOnlyWhenWellFormed()
        {
            var codes = OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri("elvera://oauth?code=abc&code_challenge=xyz"), "elvera");
            Assert.True(codes.HasValue);
            Assert.Equal("abc", codes.Value.Code);
            Assert.Equal("xyz", codes.Value.CodeChallenge);

            Assert.Null(OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri("other://oauth?code=abc&code_challenge=xyz"), "elvera"));
            Assert.Null(OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri("elvera://login?code=abc&code_challenge=xyz"), "elvera"));
            Assert.Null(OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri("elvera://oauth?code=abc"), "elvera"));
        }
    }
}
