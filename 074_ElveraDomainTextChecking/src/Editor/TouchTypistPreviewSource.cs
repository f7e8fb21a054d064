using Elvera.Domain.Models.Suggestions.TouchTypist;

namespace Elvera.Domain.TextChecking.Editor
{
    public class TouchTypistPreviewSource : TouchTypistSource
    {
        public TouchTypistPreviewSource(string id, TouchTypistPreview preview) : base(id)
        {
            Preview = preview;
        }

        public TouchTypistPreview Preview { get; }
    }
}
