/*
 * Decides which origins, URLs and navigations a WebView hosting an applet may use. The constructor
 * derives the applet's origin and full URL. A navigation is allowed when its target begins with
 * about:blank or the full applet URL, or when its origin is one of the content-filter origins; in
 * that last case a reload is requested. Origin and URL checks are exact string matches against
 * lists rebuilt on each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Desktop.WebView.Move.Transport.Message;

namespace Elvera.Desktop.WebView.Move.Container.Webview
{
    [SuppressMessage("ReSharper", "ArrangeAccessorOwnerBody")]
    public class GOSWebViewSecurityManager : IGOSWebViewMessagesSecurityFilter
    {
        public const string AboutBlankUri = "about:blank";

        private readonly IGOSEnvironment _environment;
        private readonly IGOSLogger _logger;
        private readonly GOSAppletIdentifier _appletIdentifier;
        private readonly string _appletUrlLeftPart;
        private readonly List<string> _trustedUris;
        private readonly string _trustedNavigationUrl;
        private readonly string _trustedOriginAuthority;

        public GOSWebViewSecurityManager(IGOSEnvironment environment, GOSAppletIdentifier appletIdentifier, Uri appletURL)
        {
            _environment = environment;
            _logger = environment.MakeLogger("GOSWebViewSecurityManager");
            _appletIdentifier = appletIdentifier;
            _appletUrlLeftPart = appletURL.GetLeftPart(UriPartial.Authority);
            _trustedNavigationUrl = appletURL.ToString();

            _trustedOriginAuthority =
                Uri.TryCreate(_trustedNavigationUrl, UriKind.Absolute, out Uri appletUri) ? appletUri.GetLeftPart(UriPartial.Authority) : string.Empty;

            // These are navigation prefixes: anything starting with about:blank or with the full
            // applet URL is trusted.
            _trustedUris = new List<string> { AboutBlankUri, _trustedNavigationUrl };
        }

        /// <summary>
        /// Every message source is accepted; filtering happens only through the origin, URL and
        /// navigation checks.
        /// </summary>
        public bool ShouldAcceptMessage(GOSWebViewMessageTransport transport, string source) => true;

        /// <summary>
        /// Uses exact, case-sensitive equality, so an origin with a trailing slash or a path does
        /// not match.
        /// </summary>
        public bool IsSupportedSecurityOrigin(string securityOrigin) => SupportedSecurityOrigins().Any(candidate => candidate == securityOrigin);
        public bool IsSupportedURL(string url) => SupportedLoadingURLs().Any(candidate => candidate == url);
        public bool IsSupportedContentFilterURL(string url) => SupportedContentFilterDomains().Any(candidate => candidate == url);

        public GOSWebViewNavigationAttempt CanNavigate(string url)
        {
            string requestedNavigationUri = url;
            // new Uri throws for a relative or malformed url, so callers must pass an absolute
            // URL.
            string requestedNavigationOrigin = new Uri(requestedNavigationUri).GetLeftPart(UriPartial.Authority);

            if (!_trustedUris.Any(trusted => requestedNavigationUri.StartsWith(trusted))
                && !SupportedContentFilterDomains().Contains(requestedNavigationOrigin))
                return new GOSWebViewNavigationAttempt(
                    false,
                    requestedNavigationOrigin,
                    requestedNavigationUri,
                    _trustedNavigationUrl,
                    false,
                    GOSWebViewErrorReason.NavigationBlocked,
                    $"{requestedNavigationOrigin}: redirect blocked",
                    $"Unexpected WebView navigation to {requestedNavigationOrigin}, expected {_trustedNavigationUrl}. Navigation cancelled.");

            // A reload is requested only when the navigation was allowed solely because its origin
            // is a content-filter origin. Trusted-prefix navigations keep reload false.
            bool reload = !_trustedUris.Any(trusted => requestedNavigationUri.StartsWith(trusted))
                          && SupportedContentFilterDomains().Contains(requestedNavigationOrigin);

            return new GOSWebViewNavigationAttempt(true, requestedNavigationOrigin, requestedNavigationUri, _trustedNavigationUrl, reload, GOSWebViewErrorReason.None, "", "");
        }

        private IList<string> SupportedSecurityOrigins()
        {
            return new List<string>
            {
                _appletUrlLeftPart,
                AboutBlankUri,

                "com.elvera.applets://cheetah",

                "https://applet-bundles-static.vendor-one.example",
                "https://applet-bundles.vendor-one.example",

                "https://applet-bundles-static.vendor-two.example",
                "https://applet-bundles.vendor-two.example",
            };
        }

        private IList<string> SupportedLoadingURLs()
        {
            List<string> urls = new List<string>
            {
                "about:srcdoc",

                "https://cdn-one.example",
                "https://cdn-two.example",

                "https://skills-static.prod-partner-platform.example",
                "https://skills-static.preprod-partner-platform.example",
                "https://skills-static.qa-partner-platform.example",
            };
            // Every supported security origin is also a supported loading URL.
            urls.AddRange(SupportedSecurityOrigins());
            return urls;
        }

        /// <summary>
        /// These are origins, not full URLs, because CanNavigate compares them with the
        /// scheme-and-authority part of the requested navigation.
        /// </summary>
        private IList<string> SupportedContentFilterDomains()
        {
            return new List<string>
            {
                "https://applet-bundles-static.vendor-one.example",
                "https://applet-bundles-static.vendor-two.example",
                "https://applet-bundles.vendor-two.example",
                "https://applet-bundles.vendor-one.example",

                "https://proofpointisolation.com",
                "https://gateway.zscaler.net",
                "https://gateway.zscalerone.net",
                "https://gateway.zscalertwo.net",
                "https://gateway.zscalerthree.net",
                "https://gateway.zscalergov.net",
                "https://gateway.zscloud.net",
                "https://login.zscaler.net",
                "https://login.zscalerone.net",
                "https://login.zscalertwo.net",
                "https://login.zscalerthree.net",
                "https://login.zscalergov.net",
                "https://redirect.isolation.zscaler.com",
                "https://block.opendns.com"
            };
        }
    }
}
