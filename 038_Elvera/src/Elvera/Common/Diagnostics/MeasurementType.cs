namespace Elvera.Common.Diagnostics
{
    /// <summary>
    /// Where the measured work ran: in this app (and which UI), or in another app reached through
    /// MSAA/COM.
    /// </summary>
    public enum MeasurementType
    {
        Local,
        LocalWinForms,
        LocalChrome,
        ExternalMsAa,
    }
}
