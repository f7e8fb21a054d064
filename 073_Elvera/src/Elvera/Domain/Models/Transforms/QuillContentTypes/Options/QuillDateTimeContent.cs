/*
 * Wraps date-time properties as Quill content that reports having content only when the properties
 * object is non-null.
 */
using Elvera.Domain.Models.Transforms.QuillContentTypes.DateTime;

namespace Elvera.Domain.Models.Transforms.QuillContentTypes.Options
{
    public sealed class QuillDateTimeContent : QuillContent
    {
        /// <summary>
        /// Null is accepted and stored as is, and HasContent then returns false.
        /// </summary>
        public QuillDateTimeContent(DateTimeProperties properties)
        {
            Properties = properties;
        }

        public DateTimeProperties Properties { get; }

        public override bool HasContent()
        {
            return Properties != null;
        }
    }
}
