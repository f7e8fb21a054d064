using System;
using System.Collections.Generic;
using Elvera.Desktop.Features;

namespace Elvera.Desktop.Experimentation.Framework
{
    /// <summary>
    /// The desktop app's experiment treatments, read by name.
    /// </summary>
    public interface IExperimentSettingsProvider
    {
        /// <summary>
        /// Writes the current gates and experiments to the log.
        /// </summary>
        void LogGatesAndExperiments();

        /// <summary>
        /// The experiments whose configuration reads as T and passes the predicate, with their
        /// names and treatments.
        /// </summary>
        IEnumerable<(string experimentationName, T configuration, IExperimentTreatmentDetails treatmentDetails)>
            GetExperimentsMatchingConfig<T>(Func<T, bool> predicate);
    }
}
