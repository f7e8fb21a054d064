using System;
using System.Reflection;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Metadata of this models definition.
    /// </summary>
    public static class GosMetadata
    {
        /// <summary>
        /// Version number of the models package definition.
        /// </summary>
        public static int Version = 11;

        /// <summary>
        /// Whether this build is a prerelease.
        /// </summary>
        public static bool IsPrerelease { get; }

        /// <summary>
        /// The full runtime release version, such as '1-rc.1'.
        /// </summary>
        public static string Runtime { get; }

        /// <summary>
        /// Reads the informational version once, when the type is first used; if the attribute is
        /// missing, the type fails to initialise.
        /// </summary>
        static GosMetadata() {
            var valueInAssemblyInformationalVersionAttribute =
                Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            // The text from the first hyphen onward is treated as the prerelease tag.
            var index = valueInAssemblyInformationalVersionAttribute.IndexOf(
                "-");
            var tag = string.Empty;
            if (index == -1) {
                IsPrerelease = false;
            } else {
                // The tag keeps its leading hyphen, so for example "2.0.0-rc.1" gives the tag
                // "-rc.1".
                tag = valueInAssemblyInformationalVersionAttribute.Substring(
                    index);
                IsPrerelease = true;
            }

            // Version 11 with that tag gives a Runtime of "11-rc.1"; with no hyphen, Runtime is
            // just "11".
            Runtime = $"{Version}{tag}";
        }
    }
}
