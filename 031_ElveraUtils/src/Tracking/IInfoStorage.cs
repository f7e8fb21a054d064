using System.Collections.Generic;

namespace Elvera.Tracking
{
    /// <summary>
    /// Sends diagnostic reports (a description with data) to the tracking back end.
    /// </summary>
    public interface IInfoStorage
    {
        void Report(string description, IDictionary<string, object> data = null);

        /// <summary>
        /// Tags the report with the reporting type's name.
        /// </summary>
        void Report<TSource>(string description, IDictionary<string, object> data = null);

        /// <summary>
        /// Reports without the user's id attached.
        /// </summary>
        void ReportNoUserId(string description, IDictionary<string, object> data);
    }
}
