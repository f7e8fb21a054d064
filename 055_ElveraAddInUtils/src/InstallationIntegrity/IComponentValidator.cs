namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    /// <summary>Checks one component of the installation when Validate runs.</summary>
    public interface IComponentValidator
    {
        IValidationResult Validate();
    }
}
