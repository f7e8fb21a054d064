/*
 * Supplies the add-in version passed in, plus a product version string read from the informational
 * version attribute of the assembly that contains Connect.
 */
using System;
using System.Reflection;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using JetBrains.Annotations;
using LanguageExt;

namespace Elvera.AddIn.Connect.Providers
{
    public class AddInVersionProvider : IAddInVersionProvider
    {
        public AddInVersionProvider(Version addInVersion)
        {
            AddInVersion = addInVersion;
            // Any failure reading the attribute, including a missing attribute, is logged and
            // replaced by AddInVersion as text. The log field is set by an initializer, so it is
            // already usable here.
            AddInProductVersion = GetAssemblyVersion().IfFail(ex =>
            {
                log.WarnException("Couldn't get assembly informational version", ex);
                return AddInVersion.ToString();
            });
        }
        public Version AddInVersion { get; }
        public string AddInProductVersion { get; }

        [NotNull] private readonly ILoggerEx log = Logging.Logging.GetLogger<AddInVersionProvider>();

        private Try<string> GetAssemblyVersion() => () => typeof(Connect)
            .Assembly
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>()
            .InformationalVersion;
    }
}
