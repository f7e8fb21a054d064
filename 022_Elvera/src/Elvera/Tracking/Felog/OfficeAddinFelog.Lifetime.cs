namespace Elvera.Tracking.Felog
{
  using System;

  public partial class OfficeAddinFelog
  {
    /// <summary>Repeats of an error (by its label) and of the no-document report within this time are held back.</summary>
    internal static readonly TimeSpan RepeatInterval = TimeSpan.FromMinutes(10.0);

    public OfficeAddinFelog(IFelogClient felog)
    {
      this.felog = felog;
      this.rateLimiter = new RateLimiter(RepeatInterval);
    }

    public void Dispose()
    {
      this.felog.Dispose();
    }
  }
}
