using System;
using System.Linq;
using System.Reflection;

namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    /// <summary>
    /// Checks that every assembly the add-in is built against can be loaded, from the install
    /// folder or the GAC; reports the ones that can't.
    /// </summary>
    public class AllBinariesValidator : IComponentValidator
    {
        private const string Name = "All binaries";

        public IValidationResult Validate()
        {
            try
            {
                var missing = Assembly.GetExecutingAssembly().GetReferencedAssemblies()
                                      .Where(reference => !CanLoad(reference))
                                      .Select(reference => reference.Name)
                                      .ToList();
                return missing.Count == 0
                           ? (IValidationResult)new ValidationOk(Name)
                           : new ValidationError(Name, "Can't load " + string.Join(", ", missing));
            }
            catch (Exception ex)
            {
                return new ValidationError(Name, ex.Message);
            }
        }

        private static bool CanLoad(AssemblyName reference)
        {
            try
            {
                return Assembly.Load(reference) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
