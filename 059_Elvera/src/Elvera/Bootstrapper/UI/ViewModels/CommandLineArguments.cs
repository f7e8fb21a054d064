/*
 * Turns the bootstrapper's command-line arguments into read-only settings, all set once in the
 * constructor. Each argument is checked against a fixed set of switches, and anything unrecognised
 * is ignored. The Word and Outlook switches are collected as bits and turned into one Office
 * product choice after the loop.
 */
using System;
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Elvera.Bootstrapper.UI.ViewModels
{
    public class CommandLineArguments
    {
        /// <summary>
        /// Each field keeps its default (false or null) unless a matching argument is present.
        /// </summary>
        public readonly bool IsUpdateMode;
        public readonly string InstallDirectory;
        public readonly bool IsDetectMode;
        public readonly bool IsSilentUpdateMode;
        public readonly bool IsFastInstallForAllUsersMode;
        public readonly string InstallerIdentifier;
        public readonly MSOfficeProductInstall MSOfficeProductInstall;
        public readonly bool IsAutostartByDefault;

        public CommandLineArguments(BootstrapperApplication bootstrapper)
        {
            // Bit 1 means /word and bit 2 means /outlook. Because the bits are OR-ed, repeating a
            // switch does not change the value.
            uint officeProductInstallOption = 0;
            var command = bootstrapper.Command;
            foreach (var arg in command.GetCommandLineArgs())
            {
                // These four switches are compared case-sensitively with ==, while the later ones
                // ignore case.
                if (arg == "/updatemode")
                    this.IsUpdateMode = true;
                else if (arg == "/detectmode")
                    this.IsDetectMode = true;
                else if (arg == "/silentupdatemode")
                    this.IsSilentUpdateMode = true;
                else if (arg == "/fastforallmode")
                    this.IsFastInstallForAllUsersMode = true;
                else if (arg.Equals("/word", StringComparison.InvariantCultureIgnoreCase))
                    officeProductInstallOption = officeProductInstallOption | 1;
                else if (arg.Equals("/outlook", StringComparison.InvariantCultureIgnoreCase))
                {
                    officeProductInstallOption = officeProductInstallOption | 2;
                }
                else if (arg.Equals("/autostart", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.IsAutostartByDefault = true;
                }
                else if (arg.StartsWith("InstallFolder=", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Specified format is InstallFolder=<INSTALLFOLDER>
                    var splittedBySignEqual = arg.Split(new[] { '=' }, 2);
                    // Splitting at the first '=' only keeps any later '=' in the path. A relative
                    // value is resolved against the current directory, and a rooted value is used
                    // as given. If the argument repeats, the last one wins.
                    this.InstallDirectory = Path.Combine(Environment.CurrentDirectory, splittedBySignEqual[1]);
                }
                else if (arg.StartsWith("/uiid=", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Specified format is /uiid=<ElveraClass>
                    var splittedBySignEqual = arg.Split(new[] { '=' }, 2);
                    // The text after the first '=' is kept exactly as written and may be empty.
                    this.InstallerIdentifier = splittedBySignEqual[1];
                }
            }

            // With no switch the value is 0, and with "/word /outlook" it is 3; both give
            // WordAndOutlook.
            this.MSOfficeProductInstall = officeProductInstallOption switch
            {
                1 => MSOfficeProductInstall.OnlyWord,
                2 => MSOfficeProductInstall.OnlyOutlook,
                0 or 3 => MSOfficeProductInstall.WordAndOutlook,
                _ => MSOfficeProductInstall.NoOffice
            };
        }
    }
}
