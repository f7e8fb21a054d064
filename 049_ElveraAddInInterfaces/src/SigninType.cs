/*
 * Sign-in variants; one is the last item of SocialSignIn's command tuple.
 */
namespace Elvera.AddIn.Interfaces {
    public enum SigninType {
        Email, Google, Facebook, Autologin, UnifiedSignin,
        UsernamePassword, SignInWindow, GoogleSocialSignIn, OAuthSignIn
    }
}
