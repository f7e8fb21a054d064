namespace Elvera.Desktop.Services.ApplicationRecovery
{
    /// <summary>
    /// Record that represents details of application recovery, including information about the determined reason and whether the restart was controlled.
    /// </summary>
    /// <param name="ExceptionTypeName">The determined reason of recovery.</param>
    /// <param name="IsControlled">Controlled or uncontrolled restart.</param>
    public record struct ApplicationRecoveryDetails(
        string ExceptionTypeName,
        bool IsControlled);
}
