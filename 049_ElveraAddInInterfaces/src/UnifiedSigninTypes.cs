/*
 * Sign-in variants read by the root view model and passed to tracking; UnifiedWebView is the zero
 * default.
 */
namespace Elvera.AddIn.Interfaces {
    public enum UnifiedSigninTypes {
        UnifiedWebView,
        UnifiedWebViewPopup,
        UnifiedOAuth,
        Native,
        WithRedirect,
        OAuth,
        OAuth2,
        Browser,
        WEBVIEW,
        Separate,
        GdUsers,
        WordPress
    }
}
