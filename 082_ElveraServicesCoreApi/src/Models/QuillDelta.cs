using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;


namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Represents a quill delta over styled text.
    /// </summary>
    public sealed class QuillDelta
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuillDelta"/> class that is empty.
        /// </summary>
        public QuillDelta()
        {
            // This keeps Operations non-null, so an empty delta serializes as an empty ops array.
            Operations = new List<QuillOperation>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuillDelta"/> class from the specified collection of quill operations.
        /// </summary>
        /// <param name="operations">The collection of quill operations.</param>
        public QuillDelta(IEnumerable<QuillOperation> operations)
        {
            // The operations are copied into a new list, so later changes to the source
            // collection, such as more builder calls, do not alter this delta.
            Operations = operations.ToList();
        }

        /// <summary>
        /// Gets the sequence of quill operations that represents the delta.
        /// </summary>
        /// <value>The sequence of quill operations.</value>
        [JsonProperty("ops")]
        public IEnumerable<QuillOperation> Operations { get; }
    }
}
