/*
 * Diagnostics entry point: display and monitoring sub-objects, string reports on system, memory
 * and installation integrity, and per-application environment and add-in queries; ribbonIconDpi is
 * optional.
 */
using Elvera.Api.Interfaces;
using System.Collections.Generic;
using System.Drawing;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public interface IDiagnosticHelper
  {
    IDisplaysInfo DisplaysInfo { get; }
    IMonitoring Monitoring { get; }
    string GetSystemReport(PointF? ribbonIconDpi = null);
    string GetMemoryReport();
    EnvironmentInfo GetEnvironmentInfo(IOfficeApplicationInfo app);
    IReadOnlyList<IAddinInfo> GetInstalledAddins(IOfficeApplicationInfo app);
    string GetInstallationIntegrityReport();
  }
}
