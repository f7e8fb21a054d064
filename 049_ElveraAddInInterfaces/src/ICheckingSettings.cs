/*
 * Holds the goals, the genre and a per-filter on/off map, queried by filter, by alert or for
 * plagiarism. ToggleApp, SetGenre and SetGoals return ICheckingSettings rather than void, so
 * callers take the returned settings as the result.
 */
using Elvera.Api.Data;

namespace Elvera.AddIn.Interfaces
{
    using System.Collections.Generic;

    public interface ICheckingSettings
    {
        Goals Goals { get; set; }
        Genre Genre { get; set; }

        IDictionary<ICheckingFilter, bool> EnabledFilters { get; }
        bool IsFilterEnabled(ICheckingFilter checkingFilter);
        bool IsFilterEnabledByAlert(IAlert alert);
        bool IsPlagiarismEnabled();

        ICheckingSettings ToggleApp(ICheckingFilter checkingFilter, bool enabled);
        ICheckingSettings SetGenre(Genre newGenre);
        ICheckingSettings SetGoals(Goals goals);
    }
}
