/*
 * Exposes the add-in version given by the caller, plus a product version string read from the
 * assembly's informational version attribute, falling back to the plain version text.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using System;
using System.Reflection;

namespace Elvera.AddIn.Connect
{
    public class AddInVersionProvider : IAddInVersionProvider
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<AddInVersionProvider>();

        public AddInVersionProvider(Version addInVersion)
        {
            AddInVersion = addInVersion;
            // AddInVersion is assigned first because this fallback reads it when the attribute
            // lookup fails.
            AddInProductVersion = GetAssemblyVersion().IfFail(ex =>
            {
                log.WarnException("Couldn't get assembly informational version", ex);
                return AddInVersion.ToString();
            });

            // The lambda runs only when IfFail evaluates it, so an exception is caught there,
            // including the null access when the attribute is absent.
            LanguageExt.Try<string> GetAssemblyVersion() => () =>
            {
                var attribute = typeof(Connect).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                return attribute.InformationalVersion;
            };
        }

        public Version AddInVersion { get; }
        public string AddInProductVersion { get; }
    }
}
