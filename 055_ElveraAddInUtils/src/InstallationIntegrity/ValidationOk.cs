/*
 * Success result holding the name of the validator that passed; ToString renders it as the name
 * followed by ". Ok".
 */
namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    public class ValidationOk : IValidationResult
    {
        public ValidationOk(string validatorName)
        {
            ValidatorName = validatorName;
        }

        public string ValidatorName { get; }

        public override string ToString()
        {
            return $"{ValidatorName}. Ok";
        }
    }
}
