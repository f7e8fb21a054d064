/*
 * Runs a supplied function and compares its result with an expected value using Equals, turning a
 * mismatch or any thrown exception into ValidationError and a match into ValidationOk.
 */
using System;

namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    public class WrapperValidator<T> : IComponentValidator
    {
        private readonly string name;
        private readonly Func<T> validate;
        private readonly T expectedValue;

        public WrapperValidator(string name, Func<T> validate, T expectedValue)
        {
            this.name = name;
            this.validate = validate;
            this.expectedValue = expectedValue;
        }

        public IValidationResult Validate()
        {
            try
            {
                var actualValue = validate();
                // For example, two displays checked against 1 give "Values don't match. Actual: 2.
                // Expected: 1"; a null result throws here and is reported through the catch.
                if (!actualValue.Equals(expectedValue))
                {
                    return new ValidationError(name, $"Values don't match. Actual: {actualValue}. Expected: {expectedValue}");
                }
            }
            catch (Exception ex)
            {
                return new ValidationError(name, ex.Message);
            }

            return new ValidationOk(name);
        }
    }
}
