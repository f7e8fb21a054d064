using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    /// <summary>
    /// An amount of space.
    /// </summary>
    [JsonConverter(typeof(SpaceJsonConverter))]
    public enum Space
    {
        /// <summary>
        /// Absolute zero. I.e. there will be no space.
        /// </summary>
        D0,

        /// <summary>
        /// 2px, i.e. 0.125rem
        /// </summary>
        D0125,

        /// <summary>
        /// 4px, i.e. 0.25rem
        /// </summary>
        D025,

        /// <summary>
        /// 5px, i.e. 0.3125rem
        /// </summary>
        D03125,

        /// <summary>
        /// 6px, i.e. 0.375rem
        /// </summary>
        D0375,

        /// <summary>
        /// 8px, i.e. 0.5rem
        /// </summary>
        D05,

        /// <summary>
        /// 12px, i.e. 0.75rem
        /// </summary>
        D075,

        /// <summary>
        /// 16px, i.e. 1rem
        /// </summary>
        D1,

        /// <summary>
        /// 20px, i.e. 1.25rem
        /// </summary>
        D125,
    }
}
