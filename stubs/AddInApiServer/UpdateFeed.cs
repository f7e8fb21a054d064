// Stand-in for the update feed: it holds releases (version, installer, release date, constraints on the
// machine, delay days after failures), serves their installers, and answers the feed's POST of the user and
// environment with the newest release that is newer than the current version and whose constraints the
// environment meets, with its installer's address and SHA-1; or with null when there is none. The desktop
// app's releases have a feed of their own: its POST of the running version is answered with the newest
// desktop release (version, installer address, SHA-256), which the app compares with its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace AddInApiServer
{
    public sealed class UpdateFeed
    {
        private readonly Uri baseUrl;
        private readonly List<Release> releases = new List<Release>();
        private readonly List<Release> desktopReleases = new List<Release>();

        public UpdateFeed(Uri baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        public sealed class Release
        {
            public Version Version;
            public string InstallerName;
            public byte[] Installer;
            public DateTime ReleaseDate;
            public int? DotNetRelease;
            public Version Windows;
            public Version Office;
            public int? InstallationFailedDelayDays;
            public int? LoadingFailedDelayDays;
        }

        /// <summary>The feed's address, which the add-in's updateUrl setting points at.</summary>
        public Uri FeedUrl => new Uri(baseUrl, "update/releases");

        /// <summary>The desktop app's feed, which its LatestVersionFeedUrl setting points at.</summary>
        public Uri DesktopFeedUrl => new Uri(baseUrl, "update/desktop");

        public void Add(Release release)
        {
            lock (releases)
                releases.Add(release);
        }

        public void AddDesktop(Release release)
        {
            lock (desktopReleases)
                desktopReleases.Add(release);
        }

        /// <summary>Reads releases.json of the folder: an array of releases, each naming its installer file beside it.</summary>
        public void LoadReleases(string folder)
        {
            foreach (JObject r in JArray.Parse(File.ReadAllText(Path.Combine(folder, "releases.json"))))
            {
                var installer = (string) r["installer"];
                Add(new Release
                {
                    Version = Version.Parse((string) r["version"]),
                    InstallerName = installer,
                    Installer = File.ReadAllBytes(Path.Combine(folder, installer)),
                    ReleaseDate = (DateTime) r["releaseDate"],
                    DotNetRelease = (int?) r["dotnet"],
                    Windows = r["windows"] == null ? null : Version.Parse((string) r["windows"]),
                    Office = r["office"] == null ? null : Version.Parse((string) r["office"]),
                    InstallationFailedDelayDays = (int?) r["installationFailed"],
                    LoadingFailedDelayDays = (int?) r["loadingFailed"]
                });
            }
        }

        public ApiReply Handle(ApiRequest request)
        {
            if (request.Method == "POST" && request.Path == "releases")
                return ApiReply.Json(200, Choose(JObject.Parse(request.BodyText))?.ToString() ?? "null");
            if (request.Method == "POST" && request.Path == "desktop")
            {
                var latest = LatestDesktop();
                return latest == null ? ApiReply.Json(404, "{}") : ApiReply.Json(200, DesktopItem(latest).ToString());
            }
            if (request.Method == "GET" && request.Path.StartsWith("installers/", StringComparison.Ordinal))
            {
                var release = Find(request.Path.Substring("installers/".Length));
                return release == null ? ApiReply.Json(404, "{}") : new ApiReply(200, release.Installer, "application/octet-stream");
            }
            return ApiReply.Json(404, "{}");
        }

        private Release Find(string installerName)
        {
            lock (releases)
            lock (desktopReleases)
                return releases.Concat(desktopReleases).FirstOrDefault(r => r.InstallerName == installerName);
        }

        private Release LatestDesktop()
        {
            lock (desktopReleases)
                return desktopReleases.OrderByDescending(r => r.Version).FirstOrDefault();
        }

        private JObject DesktopItem(Release release) => new JObject
        {
            ["Version"] = release.Version.ToString(),
            ["Download"] = new Uri(baseUrl, "update/installers/" + release.InstallerName).ToString(),
            ["Hash"] = Sha256(release.Installer)
        };

        private JObject Choose(JObject query)
        {
            var env = query["envInfo"] as JObject ?? new JObject();
            var current = ParseVersion((string) query["currentVersion"]);
            var dotNet = (int?) env["dotNetInfo"]?["releaseNumber"] ?? 0;
            var windows = ParseVersion((string) env["osInfo"]?["build"]);
            var office = ParseVersion((string) env["officeInfo"]?["fileVersion"]);
            List<Release> all;
            lock (releases)
                all = releases.ToList();
            var chosen = all
                .Where(r => current == null || r.Version > current)
                .Where(r => r.DotNetRelease == null || dotNet >= r.DotNetRelease)
                .Where(r => r.Windows == null || (windows != null && windows >= r.Windows))
                .Where(r => r.Office == null || (office != null && office >= r.Office))
                .OrderByDescending(r => r.Version)
                .FirstOrDefault();
            return chosen == null ? null : Item(chosen);
        }

        private JObject Item(Release release)
        {
            var item = new JObject
            {
                ["version"] = release.Version.ToString(),
                ["installerUrl"] = new Uri(baseUrl, "update/installers/" + release.InstallerName).ToString(),
                ["sha1"] = Sha1(release.Installer),
                ["releaseDate"] = release.ReleaseDate.ToString("yyyy-MM-ddTHH:mm:ssZ")
            };
            var constraints = new JObject();
            if (release.DotNetRelease != null) constraints["dotnet"] = release.DotNetRelease;
            if (release.Windows != null) constraints["windows"] = release.Windows.ToString();
            if (release.Office != null) constraints["office"] = release.Office.ToString();
            if (constraints.HasValues) item["constraints"] = constraints;
            var delays = new JObject();
            if (release.InstallationFailedDelayDays != null) delays["installationFailed"] = release.InstallationFailedDelayDays;
            if (release.LoadingFailedDelayDays != null) delays["loadingFailed"] = release.LoadingFailedDelayDays;
            if (delays.HasValues) item["delayDays"] = delays;
            return item;
        }

        public static string Sha1(byte[] bytes)
        {
            using (var sha1 = SHA1.Create())
                return string.Concat(sha1.ComputeHash(bytes).Select(b => b.ToString("x2")));
        }

        public static string Sha256(byte[] bytes)
        {
            using (var sha256 = SHA256.Create())
                return string.Concat(sha256.ComputeHash(bytes).Select(b => b.ToString("x2")));
        }

        private static Version ParseVersion(string text) => Version.TryParse(text ?? "", out var v) ? v : null;
    }
}
