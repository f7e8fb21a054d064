using LanguageExt;

namespace Elvera.Desktop.Features;

/// <summary>
/// One experiment's treatment for this user: whether it is on, and its configuration read as T
/// (None when there is none or it does not read as T).
/// </summary>
public interface IExperimentTreatmentDetails
{
    bool IsEnabled { get; }

    Option<T> GetConfig<T>();
}
