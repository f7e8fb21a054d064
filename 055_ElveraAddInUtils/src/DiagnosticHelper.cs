using System;
using Elvera.AddIn.Interfaces.Diagnostics;

namespace Elvera.AddIn.Utils
{
    /// <summary>
    /// What the add-in reports about the machine and the Office it runs in. This half holds the
    /// Office version that the settings need; the report of the running add-in stands with its start.
    /// </summary>
    public partial class DiagnosticHelper
    {
        private static readonly Lazy<IDetailedOfficeVersionInfo> detailedOfficeInfo =
            new Lazy<IDetailedOfficeVersionInfo>(DetailedOfficeVersionInfo.OfHostProcess);

        /// <summary>The Office that hosts the add-in, read once.</summary>
        public static IDetailedOfficeVersionInfo DetailedOfficeInfo => detailedOfficeInfo.Value;
    }
}
