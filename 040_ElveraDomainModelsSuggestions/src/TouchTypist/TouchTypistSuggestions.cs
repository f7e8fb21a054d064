/*
 * Defines the typed id wrappers and records that make up a touch-typist suggestion. A suggestion
 * holds a correlation id, a touch-typist id, the text scope it covers and a sequence of previews.
 * A scope holds optional plain text, an optional delta and a range.
 */
using Elvera.Common.Data;
using Elvera.Domain.Models.Transforms;
using LanguageExt;

namespace Elvera.Domain.Models.Suggestions.TouchTypist {
    // The type, not the namespace Elvera.Domain.QuillDelta that this namespace would find first.
    using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;

    public readonly record struct TouchTypistCorrelationId(string Value);

    public readonly record struct TouchTypistId(int Value);

    public readonly record struct TouchTypistSuggestion(
        TouchTypistCorrelationId CorrelationId,
        TouchTypistId TouchTypistId,
        TouchTypistTextScope TextScope,
        Seq<TouchTypistPreview> Previews
    );

    public readonly record struct TouchTypistTextScope(
        Option<string> Text,
        Option<QuillDelta> Delta,
        Range Scope
    );
}
