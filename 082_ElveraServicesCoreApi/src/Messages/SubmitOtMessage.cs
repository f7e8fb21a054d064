using System.Collections.Generic;
using System.Linq;
using Elvera.Services.CoreApi.Models;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// The edits that make revision Rev of the text out of the one before it. Each operation goes
    /// out as {"insert": text, "pos": n} or {"delete": text, "pos": n}, positions counted in the
    /// text as the earlier operations left it.
    /// </summary>
    public class SubmitOtMessage : CapiMessage
    {
        public readonly string Action = "submit_ot";

        public int Rev;

        [JsonIgnore] public List<CapiTextOperation> Operations;

        public IEnumerable<object> Ops => Operations.Select(op => op.Type == CapiTextOperation.OperationType.Insert
            ? (object)new { insert = op.Text, pos = op.Position }
            : new { delete = op.Text, pos = op.Position });
    }
}
