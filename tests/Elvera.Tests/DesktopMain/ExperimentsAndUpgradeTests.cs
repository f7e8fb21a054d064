using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Desktop.Experimentation.Framework;
using Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// What the app takes from the services for the signed-in user: the experiment service's switches
    /// and their configurations, under the settings file's own; and the upgrade page, opened in the
    /// user's browser (here a script that notes what it was given).
    /// </summary>
    public class ExperimentsAndUpgradeTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost((host, settings) =>
        {
            Directory.CreateDirectory(host.DataFolder);
            settings.PreferredBrowser = Path.Combine(host.DataFolder, "browser.sh");
            File.WriteAllText(settings.PreferredBrowser, "#!/bin/sh\necho \"$1\" >> \"$(dirname \"$0\")/opened.txt\"\n");
            Process.Start("chmod", "+x " + settings.PreferredBrowser).WaitForExit();
            settings.Features["IsWebOnboardingEnabled"] = false;
        });

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task SwitchesTheDataApiGivesTheSignedInUserReachTheFeatureSwitchesUnderTheSettingsOnes()
        {
            await _host.StartAsync();
            var account = _host.Auth.Store.NewAccount(false, "eve@elvera.test", "secret", "oauth");
            account.ExperimentGroups.AddRange(new[] { "IsKhInGgoEnabled", "IsWebOnboardingEnabled", "G2VBarsTreatment" });
            account.ExperimentConfigs["G2VBarsTreatment"] = "{ 'EnabledIntegrations': { 'Sudio': { 'winword.exe': null } }, " +
                "'PerAppConfigs': { 'default': [ { 'Config': { 'LeftVBarMargin': 2, 'VBarWidth': 13 } } ] } }";
            var vbars = _host.App.VBarsConfiguration;
            Assert.False(_host.App.Features.IsKhInGgoEnabled);
            Assert.Equal(0d, vbars.VBarWidth("notepad.exe", null));

            await _host.SignInThroughTheBrowserAsync("eve@elvera.test");

            Assert.True(_host.App.Features.IsKhInGgoEnabled);
            Assert.False(_host.App.Features.IsWebOnboardingEnabled);
            Assert.Equal(13d, vbars.VBarWidth("notepad.exe", null));
            var experiments = (ExperimentSettingsProvider)_host.App.AuthSession.ExperimentSettingsUpdater;
            Assert.Equal("G2VBarsTreatment", experiments
                .GetExperimentsMatchingConfig<ManakinVBarsConfigurationProvider.ManakinJsonVBarsConfiguration>(config => config.PerAppConfigs != null)
                .Single().experimentationName);
        }

        [Fact]
        public async Task UpgradeRequestOpensTheUpgradePageAndCompletesWithThePlanUnchanged()
        {
            await _host.StartAsync();
            var premium = _host.App.PremiumManager.PremiumController;

            // As the web view's host starts it.
            var upgrade = premium.RequestUpgrade(new Uri("https://www.elvera.example/upgrade?source=gos"), false, false);
            upgrade.Start();
            await upgrade;

            var opened = Path.Combine(_host.DataFolder, "opened.txt");
            _host.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Contains("https://www.elvera.example/upgrade?source=gos"));
            Assert.False(await premium.CheckIsPremiumUser());
        }
    }
}
