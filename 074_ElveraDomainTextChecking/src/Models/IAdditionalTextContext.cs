using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Models
{
    /// <summary>
    /// The text around the one being written that the assistant may read: a mail thread's earlier
    /// messages, with their titles, authors and audience.
    /// </summary>
    public interface IAdditionalTextContext
    {
        Option<string> Title { get; }

        string Text { get; }

        Option<IEnumerable<PersonContextInfo>> Authors { get; }

        Option<AudienceContextInfo> Audience { get; }

        /// <summary>
        /// The other texts of the same context, such as the earlier messages of a thread.
        /// </summary>
        Option<IList<IAdditionalTextContext>> Siblings { get; }
    }
}
