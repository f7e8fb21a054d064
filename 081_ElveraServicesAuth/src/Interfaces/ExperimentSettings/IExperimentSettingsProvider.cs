/*
 * Declares read-only access to experiment settings: experiment groups as a string collection, and
 * four boolean feature flags exposed without setters.
 */
using System.Collections.Generic;

namespace Elvera.Services.Auth.Interfaces.ExperimentSettings
{
    public interface IExperimentSettingsProvider
    {
        IReadOnlyCollection<string> ExperimentGroups { get; }

        bool IsAutocorrectEnabled { get; }

        bool CheckAccessibleMemoizationEnabled { get; }

        bool BrowserExtensionIntegrationGDocsEnabled { get; }

        bool IsKeyTakeawaysEnabled { get; }
    }
}
