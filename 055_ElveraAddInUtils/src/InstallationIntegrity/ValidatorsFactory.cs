/*
 * Builds lists of IComponentValidator objects that check an Office add-in setup: display and DPI
 * settings, Office policy entries for the add-in, UAC state, and the installed files with their
 * COM registration. The methods only compose registry paths, expected values and file lists; the
 * checks run in each item's Validate. Registry paths switch to the WOW6432Node view when a 32-bit
 * process runs on 64-bit Windows.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Utils.DpiUtils;
using Elvera.Batteries;

namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    public class ValidatorsFactory : IValidatorsFactory
    {
        public IEnumerable<IComponentValidator> GetDisplaySettingsValidatorList(string appName, Version appVersion, IDisplaysInfo displaysInfo)
        {
            var appOfficeVersion = $"{appVersion.Major}.0"; // x.0 version fixing to the first stable release for increased compatibility
            // For example, appVersion 16.3 yields
            // HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\<appName>\Options, so the minor
            // version never reaches the path.
            var userRootPath = $@"HKEY_CURRENT_USER\Software\Microsoft\Office\{appOfficeVersion}\{appName}\Options";
            // Keeps one display per distinct Dpi value and materialises the list now, so this
            // count reflects the displays at factory call time, while the single-monitor lambda
            // reads DisplayInfos.Count when validation runs. Three displays at 96, 96 and 144 give
            // a count of 2.
            var distinctDpi = displaysInfo.DisplayInfos.DistinctBy(di => di.Dpi).ToList();
            // Passing needs RenderForMonitorDpi to read "0", exactly one display, and exactly one
            // distinct DPI across displays.
            var validators = new List<IComponentValidator>
                                 {
                                     new RegistryRecordValidator($@"{userRootPath}\@RenderForMonitorDpi", "0"),
                                     new WrapperValidator<int>("Single monitor", () => displaysInfo.DisplayInfos.Count, 1),
                                     new WrapperValidator<int>("All monitors with the same dpi", () => distinctDpi.Count, 1)
                                 };
            return validators;
        }

        public IEnumerable<IComponentValidator> GetGpoAddinAccessValidatorList(string appName, Version appVersion)
        {
            var appOfficeVersion = $"{appVersion.Major}.0"; // x.0 version fixing to the first stable release for increased compatibility
            // Reads the per-user Office policy branch rather than Options, with the same
            // major-version-only folder.
            var userRootPath = $@"HKEY_CURRENT_USER\Software\Policies\Microsoft\Office\{appOfficeVersion}\{appName}\Resiliency";
            // Expects RestrictToList set to "1" and both add-in identifiers listed under AddinList
            // with "1".
            var validators = new List<IComponentValidator>
                                 {
                                     new RegistryRecordValidator($@"{userRootPath}\@RestrictToList", "1"),
                                     new RegistryRecordValidator($@"{userRootPath}\AddinList\@Elvera.ActiveXContainer", "1"),
                                     new RegistryRecordValidator($@"{userRootPath}\AddinList\@ElveraAddIn.Connect", "1")
                                 };
            return validators;
        }

        public IEnumerable<IComponentValidator> GetUacAccessValidatorList()
        {
            // WOW6432Node is inserted only for a 32-bit process on 64-bit Windows; a 64-bit
            // process, or any process on 32-bit Windows, uses the plain SOFTWARE path.
            var wow6432 = (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess) ? "WOW6432Node\\" : string.Empty;

            // Requires EnableLUA to be "1" in the machine policy key and adds
            // NonElevatedAdminValidator alongside it.
            var validators = new List<IComponentValidator>
                                 {
                                     new RegistryRecordValidator(
                                         $@"HKLM\SOFTWARE\{wow6432}Microsoft\Windows\CurrentVersion\Policies\System\@EnableLUA", "1"),
                                     new NonElevatedAdminValidator()
                                 };
            return validators;
        }

        public IEnumerable<IComponentValidator> GetInstallationIntegrityValidatorList()
        {
            // The install directory is the folder of the executing assembly; Try is handed a
            // fallback that yields an empty string, and Directory.GetFiles below throws
            // ArgumentException on an empty path.
            var installDir = Elvera.Batteries.Utils.Try(
                () => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                () => string.Empty);
            // Same 32-bit-on-64-bit test as in GetUacAccessValidatorList; it selects the
            // WOW6432Node branch of HKEY_CLASSES_ROOT for both COM registrations.
            var isX32InWin64 = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;

            var validators = new List<IComponentValidator>
                                 {
                                     new AllBinariesValidator(),
                                 };
            // Every file in installDir and all its subdirectories gets its own
            // FileAccessValidator, so each installed file must be non-empty; GetFiles runs
            // eagerly, so the file set is fixed when this method runs.
            var binaryFilePaths =
                    Directory.GetFiles(installDir, "*", SearchOption.AllDirectories)
                             .Select(f => new FileAccessValidator(f));
            validators.AddRange(binaryFilePaths);
            // The resulting order is AllBinariesValidator, the per-file checks, the ActiveX
            // registration checks, then the shim registration checks.
            validators.AddRange(GetActiveXIntegrityValidatorList(installDir, isX32InWin64));
            // Environment.Is64BitProcess becomes isX64 and decides which shim DLL name is
            // expected.
            validators.AddRange(GetShimIntegrityValidatorList(installDir, isX32InWin64, Environment.Is64BitProcess));
            return validators;
        }

        private IList<IComponentValidator> GetActiveXIntegrityValidatorList(
            string installDir,
            bool isX32InWin64)
        {
            // Expected location of the ActiveX assembly; its version and both code base forms are
            // derived from this path.
            var assemblyPath = Path.Combine(installDir, "Elvera.AddIn.Connect.ActiveX.dll");
            var assemblyPathUrl = "file:///" + assemblyPath.Replace('\\', '/');
            // The file version goes into the expected Assembly strings and names a subkey under
            // InprocServer32; if reading it throws, the fallback version string is used instead.
            var assemblyActualVersion = Elvera.Batteries.Utils.Try(
                () => FileVersionInfo.GetVersionInfo(assemblyPath).FileVersion,
                () => "6.7.1337.0");

            var wow6432 = isX32InWin64 ? "WOW6432Node\\" : string.Empty;
            // The doubled braces in the interpolated string produce literal braces, giving
            // HKEY_CLASSES_ROOT\CLSID\{4BE56754-...} or the same key under WOW6432Node.
            var activeXRootPath =
                    $@"HKEY_CLASSES_ROOT\{wow6432}CLSID\{{4BE56754-B616-4998-B825-D16983AEE1B2}}";

            // Checks the class registration (default name, mscoree.dll as in-process server,
            // threading model, class, assembly, runtime and code base), repeats the class,
            // assembly, runtime and code base checks under the version subkey, then checks the
            // ProgID and its reverse mapping back to the CLSID; CodeBase entries are given both
            // the plain path and its file URL as expected values.
            return new List<IComponentValidator>
                       {
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\@",
                               @"Elvera.AddIn.Connect.ActiveX.ActiveXContainer"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\@",
                               @"mscoree.dll"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\@ThreadingModel",
                               @"Both"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\@Class",
                               @"Elvera.AddIn.Connect.ActiveX.ActiveXContainer"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\@Assembly",
                               @"Elvera.AddIn.Connect.ActiveX, Version=" + assemblyActualVersion + ", Culture=neutral, PublicKeyToken=null"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\@RuntimeVersion",
                               @"v4.0.30319"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\@CodeBase",
                               assemblyPath, // This variant was noticed in some environments
                               assemblyPathUrl),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\@ThreadingModel",
                               @"Both"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\{assemblyActualVersion}\@Class",
                               @"Elvera.AddIn.Connect.ActiveX.ActiveXContainer"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\{assemblyActualVersion}\@Assembly",
                               @"Elvera.AddIn.Connect.ActiveX, Version=" + assemblyActualVersion + ", Culture=neutral, PublicKeyToken=null"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\{assemblyActualVersion}\@RuntimeVersion",
                               @"v4.0.30319"),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\InprocServer32\{assemblyActualVersion}\@CodeBase",
                               assemblyPath, // This variant was noticed in some environments
                               assemblyPathUrl),
                           new RegistryRecordValidator(
                               $@"{activeXRootPath}\ProgID\@",
                               "Elvera.ActiveXContainer"),
                           new RegistryRecordValidator(
                               $@"HKEY_CLASSES_ROOT\{wow6432}Elvera.ActiveXContainer\CLSID\@",
                               "{4BE56754-B616-4998-B825-D16983AEE1B2}")
                       };
        }

        private IList<IComponentValidator> GetShimIntegrityValidatorList(
            string installDir,
            bool isX32InWin64,
            bool isX64)
        {
            // A 64-bit process expects ElveraShim64.dll and a 32-bit process expects
            // ElveraShim32.dll.
            var shimPath = Path.Combine(installDir, isX64 ? "ElveraShim64.dll" : "ElveraShim32.dll");
            // URL form of the shim path, passed together with the plain path as the expected
            // InprocServer32 default value.
            var shimPathUrl = "file:///" + shimPath.Replace('\\', '/');

            var wow6432 = isX32InWin64 ? "WOW6432Node\\" : string.Empty;
            // Same WOW6432Node rule as the ActiveX key, applied to the shim's CLSID.
            var shimRootPath = $@"HKEY_CLASSES_ROOT\{wow6432}CLSID\{{2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC}}";

            // Unlike the ActiveX class, the shim's in-process server is the shim DLL itself, and
            // its threading model is expected to be Apartment rather than Both.
            return new List<IComponentValidator>
                       {
                           new RegistryRecordValidator(
                               $@"{shimRootPath}\@",
                               "ElveraAddIn.Connect"),
                           new RegistryRecordValidator(
                               $@"{shimRootPath}\InprocServer32\@",
                               shimPath, // This variant was noticed in some environments
                               shimPathUrl),
                           new RegistryRecordValidator(
                               $@"{shimRootPath}\InprocServer32\@ThreadingModel",
                               @"Apartment"),
                           new RegistryRecordValidator(
                               $@"{shimRootPath}\ProgID\@",
                               "ElveraAddIn.Connect"),
                           new RegistryRecordValidator(
                               $@"HKEY_CLASSES_ROOT\{wow6432}ElveraAddIn.Connect\CLSID\@",
                               "{2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC}")
                       };
        }
    }
}
