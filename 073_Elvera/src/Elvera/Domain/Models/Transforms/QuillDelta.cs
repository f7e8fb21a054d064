namespace Elvera.Domain.Models.Transforms;

/// <summary>
/// A Quill delta: the change to a text that a generator or an edit hands on as one value. The parts
/// in the build pass it along whole; its operations come with the parts that read them.
/// </summary>
public sealed class QuillDelta
{
}
