/*
 * Exposes read-only context values; those that may be absent use LanguageExt Option instead of
 * null.
 */
using LanguageExt;
using System;

namespace Elvera.Domain.Application.Attachment
{
    public interface IEditingContext
    {
        string ApplicationName { get; }
        Option<string> Domain { get; }
        Option<Uri> Url { get; }
        string ElementUniqueId { get; }
        Option<string> DocumentId { get; }
        bool IsDemoDocument { get; }
    }
}
