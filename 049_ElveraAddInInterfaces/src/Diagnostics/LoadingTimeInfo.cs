/*
 * Load-time figures for diagnostics: the host's measurement as a Result of an integer or a string,
 * an internal integer measurement, and the optional time the connect step completed.
 */
using Elvera.Batteries.Errors;
using System;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public struct LoadingTimeInfo
  {
    public readonly Result<int, string> CalculatedByOffice;
    public readonly int CalculatedInternally;
    public readonly DateTime? OnConnectedCompleteDateTime;

    public LoadingTimeInfo(
      Result<int, string> calculatedByOffice,
      int calculatedInternally,
      DateTime? onConnectedCompleteDateTime)
    {
      this.CalculatedByOffice = calculatedByOffice;
      this.CalculatedInternally = calculatedInternally;
      this.OnConnectedCompleteDateTime = onConnectedCompleteDateTime;
    }
  }
}
