/*
 * Summarizes add-in stability for diagnostics: load and crash counts, the oldest crash and first
 * check times, new crash details, crashes before first launch and how long the calculation took.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public struct StabilityInfo
  {
    public DateTime OldestCrashTime;
    public DateTime FirstCheckTime;
    public int Loads;
    public int Crashes;
    public IEnumerable<CrashInfo> NewCrashInfos;
    public int BeforeFirstLaunchCrashes;
    public long CalculationTimeMs;

    public StabilityInfo(
      DateTime oldestCrashTime,
      DateTime firstCheckTime,
      int loads,
      int crashes,
      IEnumerable<CrashInfo> newCrashInfos,
      int beforeFirstLaunchCrashes,
      long calculationTimeMs)
    {
      this.OldestCrashTime = oldestCrashTime;
      this.FirstCheckTime = firstCheckTime;
      this.Loads = loads;
      this.Crashes = crashes;
      // Copies the sequence into a list once, so a lazy query is not re-run on each read; a null
      // argument throws ArgumentNullException.
      this.NewCrashInfos = (IEnumerable<CrashInfo>) newCrashInfos.ToList<CrashInfo>();
      this.BeforeFirstLaunchCrashes = beforeFirstLaunchCrashes;
      this.CalculationTimeMs = calculationTimeMs;
    }
  }
}
