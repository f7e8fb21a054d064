namespace Elvera.Services.CoreApi.Enums
{
    /// <summary>
    /// Refers to the different operations one can do within quill delta.
    /// </summary>
    public enum QuillOperationType
    {
        /// <summary>
        /// Insert text, image or video into document.
        /// </summary>
        Insert,

        /// <summary>
        /// Delete text from document.
        /// </summary>
        Delete,

        /// <summary>
        /// Retain given amount of characters.
        /// </summary>
        Retain
    }
}
