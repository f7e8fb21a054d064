using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.Diagnostics;

namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    /// <summary>Builds the lists of validators that the diagnostics run.</summary>
    public interface IValidatorsFactory
    {
        IEnumerable<IComponentValidator> GetDisplaySettingsValidatorList(string appName, Version appVersion, IDisplaysInfo displaysInfo);

        IEnumerable<IComponentValidator> GetGpoAddinAccessValidatorList(string appName, Version appVersion);

        IEnumerable<IComponentValidator> GetUacAccessValidatorList();

        IEnumerable<IComponentValidator> GetInstallationIntegrityValidatorList();
    }
}
