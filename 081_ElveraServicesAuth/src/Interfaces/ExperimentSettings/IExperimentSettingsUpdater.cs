/*
 * Declares one parameterless asynchronous update of experiment settings; its Task returns no
 * value.
 */
using System.Threading.Tasks;

namespace Elvera.Services.Auth.Interfaces.ExperimentSettings
{
    public interface IExperimentSettingsUpdater
    {
        Task UpdateExperimentSettingsAsync();
    }
}
