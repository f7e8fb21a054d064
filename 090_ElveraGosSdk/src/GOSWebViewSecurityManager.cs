/*
 * Decides which origins, loading URLs and navigations a WebView hosting one applet may use. The
 * constructor takes the applet URL's full string and its scheme-plus-authority part. These feed
 * fixed lists that are rebuilt on each call and matched by exact string equality: supported
 * security origins, loading URLs (which include the origins), and content-filter or isolation
 * service hosts. CanNavigate allows a URL that starts with about:blank or the full applet URL, or
 * whose scheme-plus-authority is a content-filter host, and marks that last case as third party.
 * No field changes after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Gos.Sdk
{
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
            // Parses the URL's string form again; if that parse fails, the authority falls back to
            // an empty string rather than throwing.
            _trustedOriginAuthority = Uri.TryCreate(_trustedNavigationUrl, UriKind.Absolute, out Uri? uri)
                ? uri.GetLeftPart(UriPartial.Authority)
                : string.Empty;
            _trustedUris = new List<string> { AboutBlankUri, _trustedNavigationUrl };
        }

        public bool ShouldAcceptMessage(GOSWebViewMessageTransport transport, string source)
        {
            return true;
        }

        // MARK: - Origins

        private IList<string> SupportedSecurityOrigins()
        {
            return new List<string>
            {
                _appletUrlLeftPart,
                AboutBlankUri,
                "com.elvera.applets://cheetah",
                "https://applet-bundles-static.vendor.example",
                "https://applet-bundles.vendor.example",
                "https://applet-bundles-static.vendor-net.example",
                "https://applet-bundles.vendor-net.example"
            };
        }

        public bool IsSupportedSecurityOrigin(string securityOrigin)
        {
            return SupportedSecurityOrigins().Any(candidate => candidate == securityOrigin);
        }

        // MARK: - URLs

        private IList<string> SupportedLoadingURLs()
        {
            var urls = new List<string>
            {
                "about:srcdoc",
                "https://skills-ui-a.cdn.example",
                "https://skills-ui-b.cdn.example",
                "https://skills-static.prod-partner-platform.example",
                "https://skills-static.preprod-partner-platform.example",
                "https://skills-static.qa-partner-platform.example"
            };

            // Appending the origins means every value accepted by IsSupportedSecurityOrigin is
            // also accepted by IsSupportedURL.
            urls.AddRange(SupportedSecurityOrigins());

            return urls;
        }

        public bool IsSupportedURL(string url)
        {
            return SupportedLoadingURLs().Any(candidate => candidate == url);
        }

        // MARK: - Content Filtering

        private IList<string> SupportedContentFilterDomains()
        {
            return new List<string>()
            {
                // Trusted Origins
                "https://applet-bundles-static.vendor.example",
                "https://applet-bundles-static.vendor-net.example",
                "https://applet-bundles.vendor-net.example",
                "https://applet-bundles.vendor.example",

                // Proofpoint
                "https://proofpointisolation.com",

                // Zscaler 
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

                // Zscaler browser isolation domains
                "https://redirect.isolation.zscaler.com",

                // Umbrella
                "https://block.opendns.com"
            };
        }

        public bool IsSupportedContentFilterURL(string url)
        {
            // The whole argument is compared to bare scheme-plus-authority entries, so a URL with
            // any path or trailing slash never matches.
            return SupportedContentFilterDomains().Any(candidate => candidate == url);
        }

        public GOSWebViewNavigationAttempt CanNavigate(string url)
        {
            var requestedNavigationUri = url;
            // The Uri constructor throws for a relative or malformed string, so the caller must
            // pass an absolute URL.
            var requestedNavigationDomain = new Uri(requestedNavigationUri).GetLeftPart(UriPartial.Authority);

            // if the initial WebView request is to a trusted URI OR the destination URL is a Content Filter Service URL, allow it
            if (!_trustedUris.Any(trusted => requestedNavigationUri.StartsWith(trusted)) && !SupportedContentFilterDomains().Contains(requestedNavigationDomain))
            {
                // A URL that fails both tests is refused with NavigationBlocked; the messages name
                // only its scheme-plus-authority, not its full path.
                return new GOSWebViewNavigationAttempt(
                    canNavigate: false,
                    requestedLeftPart: requestedNavigationDomain,
                    requestedNavigationUri: requestedNavigationUri,
                    trustedNavigationUri: _trustedNavigationUrl,
                    wasThirdPartyDomain: false,
                    errorReason: GOSWebViewErrorReason.NavigationBlocked,
                    userVisibleDetails: requestedNavigationDomain + ": redirect blocked",
                    debugDetails:
                        $"Unexpected WebView navigation to {requestedNavigationDomain}, expected {_trustedNavigationUrl}. Navigation cancelled.");
            }

            var isContentFiltering = !_trustedUris.Any(trusted => requestedNavigationUri.StartsWith(trusted))
                                     && SupportedContentFilterDomains().Contains(requestedNavigationDomain);

            return new GOSWebViewNavigationAttempt(
                canNavigate: true,
                requestedLeftPart: requestedNavigationDomain,
                requestedNavigationUri: requestedNavigationUri,
                trustedNavigationUri: _trustedNavigationUrl,
                wasThirdPartyDomain: isContentFiltering,
                errorReason: GOSWebViewErrorReason.None,
                userVisibleDetails: "",
                debugDetails: "");
        }
    }
}
