using System;
using System.Reflection;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyFileVersion(AssemblyVersionInformation.AssemblyVersion)]

[assembly: AssemblyProduct(AssemblyVersionInformation.AssemblyProduct)]

[assembly: AssemblyDescription(AssemblyVersionInformation.AssemblyDescription)]
[assembly: AssemblyCompany(AssemblyVersionInformation.AssemblyCompany)]
[assembly: AssemblyCopyright(AssemblyVersionInformation.AssemblyCopyright)]

// ReSharper disable once CheckNamespace

namespace System
{
    /// <summary>
    /// These must be const because assembly attribute arguments have to be compile-time constants.
    /// The assembly attributes above read their values from here, so changing a value here changes
    /// what they report.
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
