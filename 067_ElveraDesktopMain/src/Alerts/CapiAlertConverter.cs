using System.Linq;
using Elvera.Common.Data;
using Elvera.Desktop.Main.Alerts.SuperAlerts;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.TextChecking.Alerts;
using LanguageExt;
using CapiAlert = Elvera.Services.CoreApi.Models.Alert;
using CapiAlertGroup = Elvera.Services.CoreApi.Models.AlertGroup;

namespace Elvera.Desktop.Main.Alerts
{
    /// <summary>
    /// The checking service's alerts as the cards show them.
    /// </summary>
    public static class CapiAlertConverter
    {
        /// <summary>
        /// An alert with sub-alerts becomes a super alert over the alert's own highlight; any other
        /// becomes a text alert whose suggestions replace its range with each replacement.
        /// </summary>
        public static RenderableAlert ToRenderableAlert(CapiAlert alert)
        {
            var id = new AlertId(alert.Id);
            var fields = ToFields(alert);
            var begin = alert.Begin ?? 0;
            var end = alert.End ?? begin;
            var highlight = new Range(alert.HighlightBegin ?? begin, alert.HighlightEnd ?? end);
            if (alert.SubAlerts != null && alert.SubAlerts.Length > 0)
            {
                return RenderableAlert.SuperAlert(new SuperAlert(id, fields)
                {
                    SubAlerts = alert.SubAlerts.Select(subAlert => new SubAlert(highlight, subAlert.HighlightText)).ToList(),
                });
            }

            var title = alert.MinicardTitle ?? alert.Title;
            var suggestions = (alert.Replacements ?? new string[0])
                .Select(replacement =>
                {
                    var operations = new[]
                    {
                        new QuillOperation(QuillOperationType.Delete, alert.Text ?? ""),
                        new QuillOperation(QuillOperationType.Insert, replacement),
                    };
                    return new Suggestion(null, title, new Range(begin, end), replacement, operations, operations.Length, false);
                })
                .ToList();
            return RenderableAlert.TextAlert(new TextAlert(id, fields, suggestions)
            {
                Begin = alert.Begin.HasValue ? Option<int>.Some(alert.Begin.Value) : Option<int>.None,
                End = alert.End.HasValue ? Option<int>.Some(alert.End.Value) : Option<int>.None,
                HighlightRange = highlight,
            });
        }

        public static HiddenAlert ToHiddenAlert(CapiAlert alert) =>
            new HiddenAlert(new AlertId(alert.Id), new HiddenAlertFields(alert.CardLayout?.Outcome ?? Outcome(alert).ToString(), alert.Free));

        public static bool IsHidden(CapiAlert alert) => alert.Hidden == true;

        private static AdditionalAlertFields ToFields(CapiAlert alert) => new AdditionalAlertFields
        {
            Outcome = Outcome(alert),
            Title = alert.Title ?? alert.CategoryHuman,
            MinicardTitle = alert.MinicardTitle ?? alert.Title,
            HighlightText = alert.HighlightText ?? alert.Text,
            Explanation = alert.Explanation,
            Details = alert.Details,
            Examples = alert.Examples,
            PName = alert.PName,
            IsFreePremium = alert.IsFreePremium,
            IsInlineFreePremium = alert.IsInlineFreePremium,
            IsStandWithUkraine = alert.PName != null && alert.IsStandWithUkraineAlert,
            HasAddToDictinary = alert.PName?.Contains("Spelling") ?? false,
        };

        /// <summary>
        /// The card layout's outcome when the service names one, else the alert's group.
        /// </summary>
        private static OutcomeKind Outcome(CapiAlert alert)
        {
            switch (alert.CardLayout?.Outcome?.ToLowerInvariant())
            {
                case "correctness": return OutcomeKind.Correctness;
                case "clarity": return OutcomeKind.Clarity;
                case "engagement": return OutcomeKind.Engagement;
                case "tone":
                case "delivery": return OutcomeKind.Tone;
                case "styleguide": return OutcomeKind.StyleGuide;
                case "plagiarism": return OutcomeKind.Plagiarism;
            }

            return alert.Group switch
            {
                CapiAlertGroup.Clarity => OutcomeKind.Clarity,
                CapiAlertGroup.Engagement => OutcomeKind.Engagement,
                CapiAlertGroup.Delivery => OutcomeKind.Tone,
                _ => OutcomeKind.Correctness
            };
        }
    }
}
