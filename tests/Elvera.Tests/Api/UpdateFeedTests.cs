using System;
using System.Net;
using System.Text;
using AddInApiServer;
using Elvera.Api.Interfaces;
using Elvera.Api.UpdateApi;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace Elvera.Tests.Api
{
    /// <summary>The add-in's update client (018's UpdateApiClient) against the update-feed stand-in.</summary>
    public sealed class UpdateFeedTests : IDisposable
    {
        private readonly ApiHttpServer server = new ApiHttpServer(ApiHttpServer.FreePort());
        private readonly byte[] installer13 = Encoding.UTF8.GetBytes("installer 1.3");

        public UpdateFeedTests()
        {
            server.Feed.Add(new UpdateFeed.Release { Version = new Version(1, 2, 0, 0), InstallerName = "setup-1.2.exe", Installer = Encoding.UTF8.GetBytes("installer 1.2"), ReleaseDate = new DateTime(2026, 10, 1) });
            server.Feed.Add(new UpdateFeed.Release { Version = new Version(1, 3, 0, 0), InstallerName = "setup-1.3.exe", Installer = installer13, ReleaseDate = new DateTime(2026, 11, 1), DotNetRelease = 528040, Windows = new Version(10, 0) });
            server.Feed.Add(new UpdateFeed.Release { Version = new Version(1, 4, 0, 0), InstallerName = "setup-1.4.exe", Installer = Encoding.UTF8.GetBytes("installer 1.4"), ReleaseDate = new DateTime(2026, 12, 1), Office = new Version(16, 0), InstallationFailedDelayDays = 5 });
            server.Start();
        }

        public void Dispose() => server.Dispose();

        private IUpdateApiClient Client() =>
            new UpdateApiClient(new UpdateConfig(new Version(1, 1, 0, 0), server.Feed.FeedUrl.ToString(), server.BaseUrl.ToString(), true, true, 0UL));

        private static EnvironmentInfo Environment(string officeFileVersion) =>
            new EnvironmentInfo("10.0.19045", "Windows 10", "11.0", "11.0.19041", "11001", "11001", "Word", "Microsoft Office", "x64", "{90160000}", officeFileVersion, "16.0", "4.8", 528040, FSharpList<string>.Empty);

        private static UserInfo User() => new UserInfo("user-1", false, false, null, "1.1.0.0", FSharpList<string>.Empty);

        [Fact]
        public void TheFeedOffersTheNewestReleaseTheMachineMeetsAndItsDelayDaysHoldItBackAfterAFailure()
        {
            FSharpOption<UpdateApiItem> item = FSharpAsync.RunSynchronously(Client().CheckForUpdates(null, null, User(), Environment("15.0.4569")), null, null);

            Assert.NotNull(item);
            Assert.Equal(new Version(1, 3, 0, 0), item.Value.Version);
            Assert.Equal(UpdateFeed.Sha1(installer13), item.Value.Sha1);
            Assert.Equal(installer13, new WebClient().DownloadData(item.Value.InstallerUrl));
            Assert.Equal(528040, item.Value.Constraints.Value.Dotnet.Value);

            // Office 16 meets 1.4's constraint, but its installation failed two days ago and 1.4 waits five.
            FSharpOption<DateTime> failedTwoDaysAgo = FSharpOption<DateTime>.Some(DateTime.Now.AddDays(-2));
            Assert.Null(FSharpAsync.RunSynchronously(Client().CheckForUpdates(failedTwoDaysAgo, null, User(), Environment("16.0.4266")), null, null));
            FSharpOption<UpdateApiItem> later = FSharpAsync.RunSynchronously(Client().CheckForUpdates(FSharpOption<DateTime>.Some(DateTime.Now.AddDays(-30)), null, User(), Environment("16.0.4266")), null, null);
            Assert.Equal(new Version(1, 4, 0, 0), later.Value.Version);
        }
    }
}
