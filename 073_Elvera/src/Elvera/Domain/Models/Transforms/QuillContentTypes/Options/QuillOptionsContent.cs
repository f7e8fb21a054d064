/*
 * Wraps an OptionsProperties value as a QuillContent item whose properties are set only by the
 * constructor.
 */
namespace Elvera.Domain.Models.Transforms.QuillContentTypes.Options
{
    public sealed class QuillOptionsContent : QuillContent
    {
        public QuillOptionsContent(OptionsProperties properties)
        {
            Properties = properties;
        }

        public OptionsProperties Properties { get; }

        public override bool HasContent()
        {
            // A null properties value means no content.
            return Properties != null;
        }
    }
}
