using System.Collections.Generic;

namespace Elvera.Domain.TextChecking.Models
{
    /// <summary>
    /// Whom a text is addressed to.
    /// </summary>
    public class AudienceContextInfo
    {
        public AudienceContextInfo(IEnumerable<PersonContextInfo> recipients)
        {
            Recipients = recipients;
        }

        public IEnumerable<PersonContextInfo> Recipients { get; }
    }
}
