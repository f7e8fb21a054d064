using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    public struct AlertTransformAlternative
    {
        /// <summary>
        /// Each alternative is its own sequence of operations, read through
        /// QuillTextOperationConverter.
        /// </summary>
        [JsonProperty("ops")] public QuillTextOperation[] Operations;
    }
}
