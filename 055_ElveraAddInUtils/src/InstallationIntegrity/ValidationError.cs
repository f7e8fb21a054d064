namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    public class ValidationError : IValidationResult
    {
        public ValidationError(string validatorName, string message)
        {
            ValidatorName = validatorName;
            Message = message;
        }

        public string ValidatorName { get; }

        public string Message { get; }

        public override string ToString()
        {
            // For example, the output is "File: a.dll. Error: Condition is false".
            return $"{ValidatorName}. Error: {Message}";
        }
    }
}
