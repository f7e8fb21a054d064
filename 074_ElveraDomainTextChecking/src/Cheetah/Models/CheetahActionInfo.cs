using System.Collections.Generic;

namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    /// <summary>
    /// An action to run on a context (by the context's id), with its arguments' values.
    /// </summary>
    public record CheetahActionInfo(string ActionId, string ContextId, IEnumerable<CheetahActionArg> Args);
}
