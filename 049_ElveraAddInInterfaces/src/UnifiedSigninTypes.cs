namespace Elvera.AddIn.Interfaces {
    public enum UnifiedSigninTypes {
        UnifiedWebView,
        UnifiedWebViewPopup,
        UnifiedOAuth,
        Native
    }
}
