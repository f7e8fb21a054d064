[assembly: System.Reflection.AssemblyProduct("Elvera for Microsoft® Office Suite")]
[assembly: System.Reflection.AssemblyDescription("The Elvera add-in for Microsoft® Office Suite integrates Elvera's leading spelling and grammar checker into Microsoft® Office applications.")]
[assembly: System.Reflection.AssemblyCompany("Elvera")]
[assembly: System.Reflection.AssemblyCopyright("Copyright © 2009-2021 Elvera Inc.")]
[assembly: System.Reflection.AssemblyMetadata("ActiveXContainerVersion", "6.7.155.0")]
[assembly: System.Reflection.AssemblyVersion("6.8.263")]
[assembly: System.Reflection.AssemblyFileVersion("6.8.263")]

namespace System
{
    /// <summary>
    /// Nothing links these constants to the attributes above, so a changed name or version has to
    /// be edited in both places by hand.
    /// </summary>
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyProduct = "Elvera for Microsoft® Office Suite";
        internal const string AssemblyDescription = "The Elvera add-in for Microsoft® Office Suite integrates Elvera's leading spelling and grammar checker into Microsoft® Office applications.";
        internal const string AssemblyCompany = "Elvera";
        internal const string AssemblyCopyright = "Copyright © 2009-2021 Elvera Inc.";
        internal const string AssemblyVersion = "6.8.263";
        internal const string AssemblyFileVersion = "6.8.263";
        internal const string AssemblyInformationalVersion = "6.8.263";
        internal const string AssemblyMetadata_ActiveXContainerVersion = "6.7.155.0";
    }
}
