using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Classic.KeyTakeaways.ViewModels;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using LanguageExt;
using Xunit;

namespace Elvera.Tests.UI.Classic
{
    /// <summary>
    /// An alert's card: its title, the parts its suggestions offer and the footer's actions. The
    /// revision card's own view model holds WPF objects (its icon, its formatted preview), which Mono
    /// cannot load, so the test goes through the helpers it is built from and through the key-point
    /// card of the same alert, whose view model needs no WPF object.
    /// </summary>
    public class RevisionCardTests
    {
        private static QuillOperation Op(QuillOperationType type, string text) => new QuillOperation(type, text);

        private static Suggestion Suggestion(params QuillOperation[] operations) =>
            new Suggestion(null, "Change the verb", new Range(4, 8),
                string.Concat(operations.Where(o => o.Type != QuillOperationType.Delete).Select(o => o.Text)),
                operations, operations.Length, false);

        [Fact]
        public void AlertBecomesCardWithTitlePartsAndFooterActions()
        {
            var has = Suggestion(Op(QuillOperationType.Retain, "She "), Op(QuillOperationType.Delete, "have"),
                Op(QuillOperationType.Insert, "has"), Op(QuillOperationType.Retain, " left."));
            var had = Suggestion(Op(QuillOperationType.Delete, "have"), Op(QuillOperationType.Insert, "had"));
            var unchanged = Suggestion(Op(QuillOperationType.Retain, "have"));
            var alert = new TextAlert(new AlertId("alert-1"),
                new AdditionalAlertFields { Outcome = OutcomeKind.Correctness, Title = "Correct the verb form", HighlightText = "have" },
                new[] { has, had, unchanged });

            Assert.Equal("Correct the verb form", CardTitleHelper.ConstructCardTitle(alert.Fields));
            Assert.Equal("Confident", CardTitleHelper.ConstructCardTitle(
                new AdditionalAlertFields { Title = "Tone", Tone = Prelude.Some("Confident") }));

            // The choices show each suggestion's change; one that changes nothing offers none.
            var changes = alert.Suggestions.Select(s => TransformParser.ParseSuggestion(s).rightPart).ToList();
            Assert.Equal(new[] { "have", "has" }, changes[0].Select(o => o.Text));
            Assert.Equal(new[] { QuillOperationType.Delete, QuillOperationType.Insert }, changes[1].Select(o => o.Type).ToArray());
            Assert.Empty(changes[2]);
            Assert.Equal(new[] { "She ", "have", " left." }, TransformParser.ParseSuggestion(has).leftPart.Select(o => o.Text));

            // The preview takes its context from the document, so the transform's own is stripped.
            var (operations, inserted, deleted) = FormattingHelper.RestructureOperationsForPreview(has.Operations);
            Assert.Equal(new[] { "have", "has" }, operations.Select(o => o.Text));
            Assert.Equal("has", inserted);
            Assert.Equal("have", deleted);

            var card = new KeyPointAlertViewModel(alert, "It rained. She have left early. Then she came back.");
            Assert.Equal("She have left early.", card.KeyPointText);
            var footer = new FooterViewModel(card, isActionsVisible: true, isActionsCollapsed: false, isAddToDictionaryVisible: false);
            Assert.True(footer.IsAcceptVisible);
            Assert.Equal(card.AcceptText, footer.AcceptText);
            Assert.False(string.IsNullOrEmpty(footer.AcceptText));

            var heard = new List<string>();
            footer.Accepted += () =>
            {
                heard.Add("accepted");
                card.OnAccepted();
            };
            footer.Dismissed += () => heard.Add("dismissed");
            card.Acknowledged += (acknowledged, isKeyPoint) => heard.Add(acknowledged.Id.Value + ":" + isKeyPoint);
            card.Accepted += (marked, isKeyPoint) => heard.Add("marked " + marked.Id.Value + ":" + isKeyPoint);

            card.OnModalOptionAccepted("true");
            footer.AcceptCommand.Execute(null);
            footer.DismissCommand.Execute(null);

            Assert.Equal(new[] { "marked alert-1:True", "accepted", "alert-1:True", "dismissed" }, heard);
            Assert.False(card.IsFrontSideVisible);
        }

        [Fact]
        public void FooterWithoutCardOffersDismissOnly()
        {
            var footer = new FooterViewModel(null, true, false, false);

            Assert.False(footer.IsAcceptVisible);
            Assert.True(footer.IsDismissVisible);
        }
    }
}
