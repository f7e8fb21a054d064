using Xunit;

namespace Elvera.Tests.EnableElvera
{
    /// <summary>
    /// EnableElvera run as its own program (mono EnableElvera.exe, or its form through the test
    /// helper EnableElvera.FormDriver.exe) against a registry of the test's own.
    /// </summary>
    public class EnableElveraTests
    {
        const string WordUser = @"SOFTWARE\Microsoft\Office\Word\Addins\ElveraAddIn.Connect";
        const string WordMachine32 = @"SOFTWARE\WOW6432Node\Microsoft\Office\Word\Addins\ElveraAddIn.Connect";
        const string OutlookUser = @"SOFTWARE\Microsoft\Office\Outlook\Addins\ElveraAddIn.Connect";
        const string WordDisabled = @"Software\Microsoft\Office\16.0\Word\Resiliency\DisabledItems";
        const string OutlookDisabled32 = @"Software\WOW6432Node\Microsoft\Office\15.0\Outlook\Resiliency\DisabledItems";
        const string ClickToRunWord = @"SOFTWARE\Microsoft\Office\16.0\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\Word\AddIns\ElveraAddIn.Connect";
        const string Clsid = @"SOFTWARE\Classes\CLSID\{2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC}\InprocServer32";

        /// <summary>The add-in registered and disabled (LoadBehavior 2), and hard-disabled by Office.</summary>
        static MonoRegistryFolder DisabledAddIn()
        {
            var registry = new MonoRegistryFolder();
            registry.Set("HKCU", WordUser, "LoadBehavior", 2);
            registry.Set("HKLM", WordMachine32, "LoadBehavior", 2);
            registry.Set("HKCU", OutlookUser, "LoadBehavior", 2);
            registry.Set("HKCU", WordDisabled, "6C2B9F1", "mscoree.dll");
            registry.Set("HKCU", OutlookDisabled32, "6C2B9F1", "mscoree.dll");
            registry.Set("HKLM", ClickToRunWord, "LoadBehavior", 3);
            return registry;
        }

        static void AssertCleanedUp(MonoRegistryFolder registry)
        {
            Assert.False(registry.Exists("HKCU", WordDisabled));
            Assert.False(registry.Exists("HKCU", OutlookDisabled32));
            Assert.False(registry.Exists("HKLM", ClickToRunWord));
        }

        // Word and Outlook expected afterwards; 2 is the value before, left where the switch is absent.
        [Theory]
        [InlineData("/silent", 3, 3)]
        [InlineData("/silent /word=1 /outlook=0", 3, 0)]
        [InlineData("/silent /wrod=1", 0, 2)]
        public void SilentModeSetsLoadBehaviorAndClearsHardDisabledItems(string args, int word, int outlook)
        {
            using (var registry = DisabledAddIn())
            {
                Assert.Equal("", registry.Run("EnableElvera.exe", args));

                Assert.Equal(word, registry.GetInt("HKCU", WordUser, "LoadBehavior"));
                Assert.Equal(word, registry.GetInt("HKLM", WordMachine32, "LoadBehavior"));
                Assert.Equal(outlook, registry.GetInt("HKCU", OutlookUser, "LoadBehavior"));
                AssertCleanedUp(registry);
            }
        }

        [Fact]
        public void WindowEnablesTheAddInThenChecksWhatIsRegistered()
        {
            using (var registry = DisabledAddIn())
            {
                registry.Set("HKLM", @"SOFTWARE\Classes\ElveraAddIn.Connect", "", "ElveraAddIn.Connect");
                registry.Set("HKLM", Clsid, "", "mscoree.dll");
                registry.Set("HKLM", Clsid, "CodeBase", "file:///C:/Elvera/ElveraAddIn.dll");

                var output = registry.Run("EnableElvera.FormDriver.exe", "buttonEnable", "CheckButton");

                Assert.Contains("Word add-in enabled", output);
                Assert.Contains("Outlook add-in enabled", output);
                Assert.Equal(3, registry.GetInt("HKCU", WordUser, "LoadBehavior"));
                Assert.Equal(3, registry.GetInt("HKLM", WordMachine32, "LoadBehavior"));
                Assert.Equal(3, registry.GetInt("HKCU", OutlookUser, "LoadBehavior"));
                AssertCleanedUp(registry);
                Assert.Contains(@"[0]Office\...\Addins found: Wow3264: ; Hive: HKEY_CURRENT_USER; App: Word;", output);
                Assert.Contains(@"[0]Office\...\Addins found: Wow3264: WOW6432Node\; Hive: HKEY_LOCAL_MACHINE; App: Word;", output);
                Assert.Contains(@"[0]Office\...\Addins found: Wow3264: ; Hive: HKEY_CURRENT_USER; App: Outlook;", output);
                Assert.Contains(@"[1]Classes found: Wow3264: ; Hive: HKEY_LOCAL_MACHINE;", output);
                Assert.Contains(@"[2]CLSID\{2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC} found: Wow3264: ; Wow3264': ; Hive: HKEY_LOCAL_MACHINE; InprocServer32 exists: True; CodeBase: file:///C:/Elvera/ElveraAddIn.dll, (Default): mscoree.dll", output);
            }
        }
    }
}
