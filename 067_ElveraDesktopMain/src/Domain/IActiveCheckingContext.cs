using System;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Editor;
using LanguageExt;

namespace Elvera.Desktop.Main.Domain
{
    /// <summary>
    /// The checking of the attached field: its text and selection as the checking sees them, and
    /// the session that checks it.
    /// </summary>
    public interface IActiveCheckingContext
    {
        VersionableText CurrentText { get; }

        /// <summary>
        /// Each change of the field's text.
        /// </summary>
        IObservable<VersionableText> TextChanges { get; }

        Option<Range> CurrentSelection { get; }

        event Event<Range> CurrentSelectionChanged;

        /// <summary>
        /// The field stands in a larger text the writing relates to (an email being answered).
        /// </summary>
        bool HaveAdditionalTextContext { get; }

        /// <summary>
        /// None until the checking service has started the field's session.
        /// </summary>
        Option<SessionContext> SessionContext { get; }

        event Event<Option<SessionContext>> SessionContextChanged;

        DocumentRangeMode DocumentRangeMode { get; }

        event Event<DocumentRangeMode> DocumentRangeModeChanged;
    }
}
