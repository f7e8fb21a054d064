using System;
using System.Linq;
using Elvera.Common.Data;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.TextChecking.Alerts;
using LanguageExt;

namespace Elvera.Domain.Models.Suggestions {
    /// <summary>
    /// An alert a card can show: either a text alert or a super alert.
    /// </summary>
    public sealed class RenderableAlert {
        private readonly TextAlert _textAlert;
        private readonly SuperAlert _superAlert;

        private RenderableAlert(TextAlert textAlert, SuperAlert superAlert) {
            _textAlert = textAlert;
            _superAlert = superAlert;
        }

        public static RenderableAlert TextAlert(TextAlert alert) => new RenderableAlert(alert, null);

        public static RenderableAlert SuperAlert(SuperAlert alert) => new RenderableAlert(null, alert);

        public static AlertId GetId(RenderableAlert alert) => alert.Id;

        public AlertId Id => Match(alert => alert.Id, alert => alert.Id);

        public AdditionalAlertFields Fields => Match(alert => alert.Fields, alert => alert.Fields);

        public Option<SDUIComponent> Sdui => Match(alert => alert.Sdui, alert => alert.Sdui);

        /// <summary>
        /// The first underlined range: a text alert's, or a super alert's first sub-alert's.
        /// </summary>
        public Option<Range> FirstHighlightRange => Match(
            alert => Option<Range>.Some(alert.HighlightRange),
            alert => alert.SubAlerts.Select(subAlert => subAlert.HighlightRange).HeadOrNone());

        /// <summary>
        /// Where the alert starts in the text, which orders the alerts; 0 when it has no range.
        /// </summary>
        public int Location => FirstHighlightRange.Map(range => range.Start).IfNone(0);

        public int Length => FirstHighlightRange.Map(range => range.Length).IfNone(0);

        public TResult Match<TResult>(Func<TextAlert, TResult> textAlert, Func<SuperAlert, TResult> superAlert) =>
            _textAlert != null ? textAlert(_textAlert) : superAlert(_superAlert);
    }
}
