using System.Collections.Generic;

namespace Elvera.Domain.Models.Transforms;

/// <summary>
/// A Quill delta: the change to a text that a generator or an edit hands on as one value, as its
/// operations in order.
/// </summary>
public sealed class QuillDelta
{
    public List<QuillOperation> Operations { get; set; } = new List<QuillOperation>();
}
