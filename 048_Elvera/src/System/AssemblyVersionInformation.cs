using System.Reflection;

namespace System
{
    internal static class AssemblyVersionInformation

    {
        internal const string AssemblyProduct = "Elvera for Microsoft® Office Suite";

        internal const string AssemblyDescription =
            "The Elvera add-in for Microsoft® Office Suite integrates Elvera's leading spelling and grammar checker into Microsoft® Office applications.";

        internal const string AssemblyCompany = "Elvera";
        internal const string AssemblyCopyright = "Copyright © 2009-2021 Elvera Inc.";
        /// <summary>
        /// All three version strings carry the same value.
        /// </summary>
        internal const string AssemblyVersion = "6.7.155.0";
        internal const string AssemblyFileVersion = "6.7.155.0";
        internal const string AssemblyInformationalVersion = "6.7.155.0";
    }
}
