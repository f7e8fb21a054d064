/*
 * Repairs and inspects the registry entries of the Elvera Office add-in for Word and Outlook. Main
 * either opens the window or, with /silent as the first argument, parses the requested values and
 * calls EnableElvera without any output. EnableElvera works in a fixed order: TryHardDisable
 * writes DisabledItems values for versions 1.0 to 11.0, then the loop deletes DisabledItems and
 * ClickToRun keys for 12.0 to 16.0, and finally SetLoadBehaviorEverywhere writes LoadBehavior.
 * CheckElveraAppearing only reads keys and reports which ones exist. Paths cover both the native
 * and WOW6432Node views, while some steps use only HKCU or only HKLM.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EnableElvera
{
    static class Program
    {
        [STAThread]
        static void Main(params string[] args)
        {
            // Only an exact, case-sensitive /silent first argument selects silent mode; any other
            // arguments open the window and are otherwise ignored.
            if (args.Length > 0 && args[0] == "/silent")
            {
                try
                {
                    // If anything in this block throws, the inner catch reruns with 3 for both
                    // applications, and the outer catch swallows everything, so silent mode never
                    // reports an error.
                    if (args.Length > 1)
                    {
                        try
                        {
                            int? wordBehavior = null;
                            if (args.Length >= 2)
                            {
                                var wordBehaviorStr = System.Text.RegularExpressions.Regex.Match(args[1],
                                    @"/word=(?<it>\d+)").Groups["it"].Value;
                                // The digits after /word= map to 3 only for 1 or 3. Any other
                                // number, and a missing or unmatched option (which leaves the
                                // group empty), maps to 0. For example, /word=1 gives 3 and
                                // /word=2 gives 0.
                                wordBehavior = (wordBehaviorStr == "1" || wordBehaviorStr == "3") ? 3 : 0;
                            }

                            // Without a third argument Outlook stays null, and EnableElvera then
                            // leaves its LoadBehavior untouched, so "/silent /word=3" sets only
                            // Word.
                            int? outlookBehavior = null;
                            if (args.Length >= 3)
                            {
                                var outlookBehaviorStr = System.Text.RegularExpressions.Regex.Match(args[2],
                                    @"/outlook=(?<it>\d+)").Groups["it"].Value;
                                outlookBehavior = (outlookBehaviorStr == "1" || outlookBehaviorStr == "3") ? 3 : 0;
                            }

                            EnableElvera(wordBehavior, outlookBehavior);
                        }
                        catch
                        {
                            EnableElvera(3, 3);
                        }
                    }
                    else
                    {
                        EnableElvera(3, 3);
                    }
                }
                catch
                {
                }
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormEnableElvera());
            }
        }

        // the Resiliency DisabledItems exists for Word and Outlook 2013 and newer, contents shows the disabled COM-Add-ins

        private static void EnableHardDisabled(string version, string app)
        {
            // A missing key is ignored, but a key that has subkeys or cannot be deleted still
            // throws, and EnableElvera lets that end its run. An example path is
            // Software\Microsoft\Office\16.0\Word\Resiliency\DisabledItems under HKCU.
            Registry.CurrentUser.DeleteSubKey(@"Software\Microsoft\Office\" + version + @"\" + app + @"\Resiliency\DisabledItems", false);
            Registry.CurrentUser.DeleteSubKey(@"Software\WOW6432Node\Microsoft\Office\" + version + @"\" + app + @"\Resiliency\DisabledItems", false);
        }

        /// <summary>
        /// Writes LoadBehavior as an int, stored as a DWORD, into an existing subkey opened for
        /// write. It never creates the key and returns false when the key is missing or any step
        /// throws.
        /// </summary>
        private static bool SetLoadBehavior(RegistryKey regKey, string name, int newBehavior)
        {
            try
            {
                var key = regKey.OpenSubKey(name, true);
                if (key != null)
                {
                    key.SetValue("LoadBehavior", newBehavior);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tries four places: both hives in the native and WOW6432Node views, e.g.
        /// "SOFTWARE\WOW6432Node\Microsoft\Office\Word\Addins\ElveraAddIn.Connect". Returns true
        /// if at least one was written.
        /// </summary>
        private static bool SetLoadBehaviorEverywhere(string appName, int newBehavior)
        {
            // Each of the four locations is tried even after a success, so one writable location
            // is enough for a true result.
            var result = false;
            foreach (var regView in new[] { "", "WOW6432Node\\" })
            {
                foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
                {
                    if (SetLoadBehavior(hive, string.Format(@"SOFTWARE\{1}Microsoft\Office\{0}\Addins\ElveraAddIn.Connect", appName, regView), newBehavior))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Opening for write comes first; CreateSubKey, which also opens an existing key, covers an
        /// absent key or an open that threw. A null result means both attempts failed, and callers
        /// must check for it.
        /// </summary>
        private static RegistryKey OpenOrCreateSubKey(RegistryKey node, string name)
        {
            try
            {
                try
                {
                    return node.OpenSubKey(name, true) ?? node.CreateSubKey(name);
                }
                catch
                {
                    return node.CreateSubKey(name);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the key read-only and disposes it at once; access exceptions are not caught here
        /// and reach the caller.
        /// </summary>
        private static bool RegKeyExists(RegistryKey node, string keyName)
        {
            using (var subKey = node.OpenSubKey(keyName))
            {
                return subKey != null;
            }
        }

        /// <summary>
        /// Deletes Elvera keys inside the ClickToRun copy of HKLM. With version 16.0, both views
        /// empty and app Word, the path is
        /// SOFTWARE\Microsoft\Office\16.0\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\Word\AddIns\ElveraAddIn.Connect.
        /// For two apps each call attempts eight CLSID paths and eight add-in paths. Missing keys
        /// are ignored, but the first delete that throws ends the call.
        /// </summary>
        private static void RemoveClickToRunRegKeys(string version, string[] appNames)
        {
            foreach (var regView in new[] { "", "WOW6432Node\\" })
            {
                var baseKey = string.Format(@"SOFTWARE\{0}Microsoft\Office\{1}\ClickToRun\REGISTRY\MACHINE\Software", regView, version);
                var hive = Registry.LocalMachine;
                foreach (var regView2 in new[] { "", "WOW6432Node\\" })
                {
                    // Registry key names are case-insensitive, so these lower-case GUIDs match the
                    // upper-case ones checked in CheckElveraAppearing.
                    foreach (var clrd in new[] { "{2ad206f1-152c-4f9d-a24e-6f93fe7a4afc}", "{4BE56754-B616-4998-B825-D16983AEE1B2}" })
                    {
                        hive.DeleteSubKey(string.Format(@"{0}\Classes\{1}CLSID\{2}", baseKey, regView2, clrd), false);
                    }

                    foreach (var app in appNames)
                    {
                        hive.DeleteSubKey(string.Format(@"{0}\{1}Microsoft\Office\{2}\AddIns\ElveraAddIn.Connect", baseKey, regView2, app), false);
                    }
                }
            }
        }

        private static void TryHardDisable(string[] appNames, int[] officeVersions, string addInName, string[] addInDllPaths)
        {
            try
            {
                foreach (var addInDllPath in addInDllPaths)
                {
                    var dllPath = addInDllPath.ToLower();

                    // Each DLL path gets a fresh value name of seven upper-case hex digits, so a
                    // later run normally adds a new value rather than overwriting one. The same
                    // name is used for every app and version in this run.
                    var key = Guid.NewGuid().ToString().Replace("-", "").Substring(0, 7).ToUpper();

                    using (var ms = new System.IO.MemoryStream())
                    {
                        using (var bw = new System.IO.BinaryWriter(ms))
                        {
                            // Layout: int 1, then the byte lengths of the path and the name
                            // (UTF-16 plus a 2-byte terminator), then both strings, each followed
                            // by a 0 short. For "mscoree.dll" and "Elvera" the lengths are 24
                            // and 18, 54 bytes in all.
                            bw.Write(1);
                            bw.Write(dllPath.Length * 2 + 2);
                            bw.Write(addInName.Length * 2 + 2);
                            bw.Write(System.Text.Encoding.Unicode.GetBytes(dllPath));
                            bw.Write(Convert.ToInt16(0));
                            bw.Write(System.Text.Encoding.Unicode.GetBytes(addInName));
                            bw.Write(Convert.ToInt16(0));

                            // For "mscoree.dll" and "Elvera" the data is 12 header bytes, 22 path
                            // bytes plus 2, and 12 name bytes plus 2, which is 50 bytes in all,
                            // with header lengths of 24 and 14.
                            var data = ms.ToArray();

                            foreach (var app in appNames)
                            {
                                foreach (var v in officeVersions.Select(x => x.ToString(CultureInfo.InvariantCulture)))
                                {
                                    foreach (var regView in new[] { "", "WOW6432Node\\" })
                                    {
                                        try
                                        {
                                            var regKeyPath = string.Format(@"Software\{0}Microsoft\Office\{1}.0\{2}", regView, v, app);
                                            // Writes only where the application's version key
                                            // already exists under HKCU, creating just the
                                            // Resiliency\DisabledItems part below it. A failure at
                                            // one location is swallowed, and the loop moves on to
                                            // the next.
                                            if (RegKeyExists(Registry.CurrentUser, regKeyPath))
                                            {
                                                var node = OpenOrCreateSubKey(Registry.CurrentUser, regKeyPath + @"\Resiliency\DisabledItems");
                                                if (node != null)
                                                {
                                                    node.SetValue(key, data, RegistryValueKind.Binary);
                                                    node.Close();
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns whatever was logged, which may be empty, because the outer catch swallows every
        /// exception. A null argument skips that application's LoadBehavior step and its log line.
        /// A line is added only when at least one location was written.
        /// </summary>
        public static StringBuilder EnableElvera(int? wordLoadBehavior, int? outlookLoadBehavior)
        {
            var sb = new StringBuilder();
            try
            {
                // Range(1, 11) yields 1 through 11, so these writes go to version keys 1.0 to
                // 11.0, none of which the deletion loop for 12.0 to 16.0 touches.
                TryHardDisable(new[] { "Word", "Outlook" }, Enumerable.Range(1, 11).ToArray(), "Elvera", new[] { "mscoree.dll" });

                // Any exception in the DisabledItems steps ends the run. Later versions and the
                // LoadBehavior steps are then skipped, and the log so far is returned. HKLM
                // ClickToRun keys that cannot be removed, for example without admin rights, are
                // skipped.
                for (var i = 12; i <= 16; ++i)
                {
                    EnableHardDisabled(i.ToString(CultureInfo.InvariantCulture) + ".0", "Word");
                    EnableHardDisabled(i.ToString(CultureInfo.InvariantCulture) + ".0", "Outlook");
                    try
                    {
                        RemoveClickToRunRegKeys(i.ToString(CultureInfo.InvariantCulture) + ".0", new[] { "Word", "Outlook" });
                    }
                    catch
                    {
                    }
                }

                if (wordLoadBehavior != null && SetLoadBehaviorEverywhere("Word", (int)wordLoadBehavior))
                {
                    sb.AppendLine("Word add-in enabled");
                }

                if (outlookLoadBehavior != null && SetLoadBehaviorEverywhere("Outlook", (int)outlookLoadBehavior))
                {
                    sb.AppendLine("Outlook add-in enabled");
                }
            }
            catch
            {
            }

            return sb;
        }

        /// <summary>
        /// Reports which add-in, class and CLSID keys exist in each view and hive, tagging each
        /// line [0], [1] or [2]. It changes nothing and catches nothing, and an empty result means
        /// nothing was found.
        /// </summary>
        public static StringBuilder CheckElveraAppearing()
        {
            var sb = new StringBuilder();

            foreach (var regView in new[] { "", "WOW6432Node\\" })
            {
                foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
                {
                    var keyPath1 = @"SOFTWARE\{0}Microsoft\Office\{1}\Addins\ElveraAddIn.Connect";
                    foreach (var app in new[] { "Word", "Outlook" })
                    {
                        if (RegKeyExists(hive, string.Format(keyPath1, regView, app)))
                        {
                            // The Wow3264 field is empty for the native view and WOW6432Node\
                            // otherwise, and Hive holds the root name, such as HKEY_CURRENT_USER.
                            sb.AppendLine(string.Format(@"[0]Office\...\Addins found: Wow3264: {0}; Hive: {1}; App: {2};", regView, hive.Name, app));
                        }
                    }

                    var keyPath2 = @"SOFTWARE\{0}Classes\{1}";
                    foreach (var name in new[] { "Elvera.ActiveXContainer", "ElveraAddIn.Connect" })
                    {
                        if (RegKeyExists(hive, string.Format(keyPath2, regView, name)))
                        {
                            // The class name is not part of this line, so when both names exist in
                            // the same hive and view, two identical lines are logged.
                            sb.AppendLine(string.Format(@"[1]Classes found: Wow3264: {0}; Hive: {1};", regView, hive.Name));
                        }

                    }

                    var keyPath3 = @"SOFTWARE\{0}Classes\{1}CLSID\{2}";
                    foreach (var regView2 in new[] { "", "WOW6432Node\\" })
                    {
                        foreach (var clrd in new[] { "{2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC}", "{4BE56754-B616-4998-B825-D16983AEE1B2}" })
                        {
                            // For regView WOW6432Node\ and an empty regView2, this gives
                            // SOFTWARE\WOW6432Node\Classes\CLSID\ followed by the GUID. Nesting
                            // both views gives four paths per GUID per hive.
                            var p = string.Format(keyPath3, regView, regView2, clrd);

                            if (RegKeyExists(hive, p))
                            {
                                var inprocPath = p + @"\InprocServer32";
                                object code = null;
                                object def = null;

                                var hasInproc = RegKeyExists(hive, inprocPath);
                                // CodeBase and the default value are read only when InprocServer32
                                // exists; otherwise both stay null and format as empty text.
                                if (hasInproc)
                                {
                                    code = hive.OpenSubKey(inprocPath).GetValue("CodeBase");
                                    def = hive.OpenSubKey(inprocPath).GetValue(null);
                                }

                                // The placeholders are out of order: {5} is the GUID and {6} the
                                // default value, which follows the CodeBase in {4}.
                                sb.AppendLine(string.Format(@"[2]CLSID\{5} found: Wow3264: {0}; Wow3264': {1}; Hive: {2}; InprocServer32 exists: {3}; CodeBase: {4}, (Default): {6}",
                                    regView, regView2, hive.Name, hasInproc, code, clrd, def));
                            }
                        }
                    }
                }
            }

            return sb;
        }
    }
}
