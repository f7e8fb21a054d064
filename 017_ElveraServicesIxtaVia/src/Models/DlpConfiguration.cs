using System.Collections.Generic;

namespace Elvera.Services.IxtaVia.Models
{
    /// <summary>
    /// Data-loss-prevention settings of the user's organization: the sensitive-data patterns, keyed
    /// by a name that becomes the match's group name.
    /// </summary>
    public class DlpConfiguration
    {
        public Dictionary<string, DlpPattern> Patterns { get; set; } = new Dictionary<string, DlpPattern>();
    }
}
