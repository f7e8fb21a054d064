using System;
using Elvera.Domain.TextChecking.Alerts;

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

        public TResult Match<TResult>(Func<TextAlert, TResult> textAlert, Func<SuperAlert, TResult> superAlert) =>
            _textAlert != null ? textAlert(_textAlert) : superAlert(_superAlert);
    }
}
