using Elvera.Common.Batteries.Events;
using Elvera.Domain.TextChecking.Editor;

namespace Elvera.Desktop.Attachment.EditField
{
    /// <summary>
    /// The field's text and each change of it, numbered by revision.
    /// </summary>
    public interface IEditFieldText
    {
        VersionableText CurrentText { get; }

        event Event<VersionableText> TextChanged;
    }
}
