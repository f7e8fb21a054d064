using System.Linq;
using Elvera.AddIn.Utils.InstallationIntegrity;
using Microsoft.Win32;
using Xunit;

namespace Elvera.Tests.AddIn
{
    /// <summary>The installation-integrity validators (055), in a child process with a registry of its own.</summary>
    [Collection(AddInChildProcess.Collection)]
    public class InstallationIntegrityTests
    {
        const string ShimClsid = "{2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC}";

        [Fact]
        public void TheValidatorsReportAMissingComponent()
        {
            AddInChildProcess.Run(typeof(InstallationIntegrityTests), nameof(MissingShimRegistrationScenario));
        }

        public static void MissingShimRegistrationScenario()
        {
            // The shim's COM registration as the installer writes it, less the shim's path.
            using (var shim = Registry.ClassesRoot.CreateSubKey($@"CLSID\{ShimClsid}"))
            {
                shim.SetValue("", "ElveraAddIn.Connect");
                shim.CreateSubKey("InprocServer32").SetValue("ThreadingModel", "Apartment");
                shim.CreateSubKey("ProgID").SetValue("", "ElveraAddIn.Connect");
            }
            Registry.ClassesRoot.CreateSubKey(@"ElveraAddIn.Connect\CLSID").SetValue("", ShimClsid);

            var report = new ValidatorsFactory().GetInstallationIntegrityValidatorList().Select(v => v.Validate()).ToList();

            var shimErrors = report.OfType<ValidationError>()
                                   .Where(e => e.ValidatorName.Contains(ShimClsid) || e.ValidatorName.Contains(@"\ElveraAddIn.Connect\"))
                                   .ToList();
            Assert.Equal($@"Registry: HKEY_CLASSES_ROOT\CLSID\{ShimClsid}\InprocServer32\@", Assert.Single(shimErrors).ValidatorName);
            Assert.Equal("Missing", shimErrors[0].Message);
            Assert.Contains(report, r => r is ValidationOk && r.ValidatorName == "File: Elvera.dll");
        }
    }
}
