using System.Runtime.Serialization;


namespace Elvera.Services.CoreApi.Enums
{
    /// <summary>
    /// Describes types of lists.
    /// </summary>
    public enum QuillListType
    {
        /// <summary>
        /// Bullet list.
        /// </summary>
        [EnumMember(Value = "bullet")]
        Bullet,

        /// <summary>
        /// Dashed list.
        /// </summary>
        [EnumMember(Value = "dashed")]
        Dashed,

        /// <summary>
        /// Ordered list.
        /// </summary>
        [EnumMember(Value = "ordered")]
        Ordered
    }
}
