/*
 * Feature switches for a user: mostly bools, a Proofit state, an institution id and experimental
 * group names. IsAutoFeaturesDisabled is the only method, taking the host application, next to
 * separate Outlook and Word flags.
 */
using Elvera.Batteries.FSharp;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public interface IUserFeatures
  {
    bool IsInternalUser { get; }
    bool IsAutoLogin { get; }
    bool IsPerformanceOptimization { get; }
    bool IsPolitenessChecksEnabled { get; }
    bool IsMutedAlertsEnabled { get; }
    bool IsVoxEnabled { get; }
    bool IsToneDetectorEnabled { get; }
    bool IsCapiLatencyMeasurements { get; }
    UpgradableFeatureState Proofit { get; }
    bool DisableOutlookAutoFeatures { get; }
    bool DisableWordAutoFeatures { get; }
    bool IsUpgradeStateEnabled { get; }
    long InstitutionId { get; }
    IReadOnlyList<string> ExperimentalGroups { get; }
    bool IsClarityAIEnabled { get; }
    bool IsClarityAIBeta { get; }
    bool IsAutoFeaturesDisabled(IAddInApplication addInApplication);
  }
}
