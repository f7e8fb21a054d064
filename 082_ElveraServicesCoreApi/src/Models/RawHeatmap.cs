/*
 * A heatmap change set read from JSON: two revision numbers, an attention score, heatlines to add
 * or update, and heatline ids to remove. The three lists start empty, so a payload that omits one
 * yields an empty sequence rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    public class RawHeatmap
    {
        /// <summary>
        /// The JSON names rev and originalRev differ from the property names. Changing either
        /// string changes which field is read.
        /// </summary>
        [JsonProperty("rev")]
        public int Revision { get; private set; }
        
        [JsonProperty("originalRev")]
        public int OriginalRevision { get; private set; }
        
        [JsonProperty]
        public float AttentionScore { get; private set; }
        
        /// <summary>
        /// Items to add.
        /// </summary>
        [JsonProperty]
        public IEnumerable<RawHeatline> Add { get; private set; } = Enumerable.Empty<RawHeatline>();
        
        /// <summary>
        /// Items to update.
        /// </summary>
        [JsonProperty]
        public IEnumerable<RawHeatline> Update { get; private set; } = Enumerable.Empty<RawHeatline>();
        
        /// <summary>
        /// Items to remove.
        /// </summary>
        [JsonProperty]
        public IEnumerable<int> Remove { get; private set; } = Enumerable.Empty<int>();
    }
}
