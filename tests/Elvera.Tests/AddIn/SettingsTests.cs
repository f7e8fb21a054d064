using System.Collections.Generic;
using System.Text;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ViewModels;
using Elvera.AddIn.Settings;
using Elvera.AddIn.Settings.HostSpecific;
using Elvera.AddIn.Utils.RegistryRecords;
using Elvera.Api.Data;
using Microsoft.Win32;
using Xunit;

namespace Elvera.Tests.AddIn
{
    using Domain = Elvera.Api.Data.Domain;

    /// <summary>The add-in's user and app settings (052) in the registry of a child process of its own.</summary>
    [Collection(AddInChildProcess.Collection)]
    public class SettingsTests
    {
        [Fact]
        public void UserAndAppSettingsAreKeptInTheRegistryAndAPolicyOverridesTheUser()
        {
            AddInChildProcess.Run(typeof(SettingsTests), nameof(UserAndAppSettingsScenario));
        }

        static RegistryUserSettings NewSettings() =>
            new RegistryUserSettings(new WordUserSettings(), new OutlookUserSettings(), new WordAppSettings(), new OutlookAppSettings(),
                new SystemOfficeAddinPolicies(), false);

        public static void UserAndAppSettingsScenario()
        {
            var settings = NewSettings();
            Assert.False(settings.WordUserSettings.IsCheckingEnabledByUser);
            Assert.True(settings.OutlookUserSettings.IsCheckingEnabledByUser);
            settings.LastUserVoxState = VoxStateType.Active;
            settings.UserAccountTokenCredentials = UserAccountTokenCredentials.Create("ann", "42", "auth-secret", "csrf", "tdi-1");
            settings.WordUserSettings.SpellcheckingSettings = new RegistryCheckingSettings(
                new Dictionary<string, bool> { { SpellcheckingApp.Grammar.ToString(), false } }, Genre.BusinessEmail,
                new Goals(Audience.Expert, Formality.Formal, Domain.Mail));
            settings.WordAppSettings.MultipleDisplaySettings = MultipleDisplayOption.DoNotAdjustForHighDpiDisplays;
            settings.ForceOAuth = false;

            var again = NewSettings();
            Assert.Equal(VoxStateType.Active, again.LastUserVoxState);
            Assert.Equal("auth-secret", again.UserAccountTokenCredentials.AuthToken);
            Assert.Equal("tdi-1", again.TDI);
            var spellchecking = again.WordUserSettings.SpellcheckingSettings;
            Assert.False(spellchecking.EnabledApps[SpellcheckingApp.Grammar.ToString()]);
            Assert.Equal(Genre.BusinessEmail, spellchecking.Genre);
            Assert.Equal(Domain.Mail, spellchecking.Goals.Domain);
            Assert.True(again.OutlookUserSettings.SpellcheckingSettings.EnabledApps[SpellcheckingApp.Outlook.ToString()]);
            Assert.Equal(MultipleDisplayOption.DoNotAdjustForHighDpiDisplays, again.WordAppSettings.MultipleDisplaySettings);
            Assert.Equal(0, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\Word\Options", "RenderForMonitorDpi", null));
            var token = Registry.CurrentUser.OpenSubKey(BaseRegistryRecords.UserSettingsPath).GetValue(nameof(IUserSettings.UserAccountTokenCredentials));
            Assert.DoesNotContain("auth-secret", Encoding.UTF8.GetString(Assert.IsType<byte[]>(token)));
            Assert.False(again.ForceOAuth);

            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Policies\Elvera\OfficeAddin").SetValue("ElveraEnrollmentToken", "enrollment");
            var governed = NewSettings();
            Assert.True(governed.ForceOAuth);
            Assert.Equal("enrollment", governed.SystemOfficeAddinPolicies.ElveraEnrollmentToken);
        }
    }
}
