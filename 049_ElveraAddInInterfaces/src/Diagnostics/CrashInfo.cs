/*
 * Pairs a crash message with the time it happened, for stability reporting.
 */
using System;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public struct CrashInfo
  {
    public string Message;
    public DateTime DateTime;

    public CrashInfo(string message, DateTime dateTime)
    {
      this.Message = message;
      this.DateTime = dateTime;
    }
  }
}
