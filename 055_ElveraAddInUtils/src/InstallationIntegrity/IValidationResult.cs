namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    /// <summary>What one validator found: ValidationOk or ValidationError; ToString gives the report line.</summary>
    public interface IValidationResult
    {
        string ValidatorName { get; }
    }
}
