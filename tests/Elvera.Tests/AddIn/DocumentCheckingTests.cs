using System.Drawing;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.AlertVisibility;
using Elvera.AddIn.Model.Factory;
using Elvera.AddIn.Model.Office;
using Elvera.Batteries;
using LanguageExt;
using Moq;
using NetOffice.OutlookApi.Enums;
using NetOffice.StandIn;
using Xunit;

namespace Elvera.Tests.AddIn
{
    /// <summary>
    /// Documents checked by the add-in's model (050) against the local checking server, each in a
    /// child process with a registry of its own (the model reads the user's settings).
    /// </summary>
    [Collection(AddInChildProcess.Collection)]
    public class DocumentCheckingTests
    {
        private const string Text = "It is the the end.\rA second second paragraph.\r";

        [Fact]
        public void AWordDocumentIsSplitIntoUnitsCheckedAndItsAlertsPlacedInTheirUnits() =>
            AddInChildProcess.Run(typeof(DocumentCheckingTests), nameof(CheckWordDocument));

        [Fact]
        public void AlertsOfTheTextBeforeAnEditFollowItAndTheEditedOneIsDropped() =>
            AddInChildProcess.Run(typeof(DocumentCheckingTests), nameof(EditWhileChecking));

        [Fact]
        public void IgnoringAnAlertRemovesItAndMutingRemovesItsCategory() =>
            AddInChildProcess.Run(typeof(DocumentCheckingTests), nameof(IgnoreAndMute));

        [Fact]
        public void VisibleAlertsAreMeasuredOnScreenAtTheWindowsDpiOnceItStopsScrolling() =>
            AddInChildProcess.Run(typeof(DocumentCheckingTests), nameof(MeasureVisibleAlerts));

        [Fact]
        public void AnOutlookReplyIsCheckedWithoutTheQuotedMail() =>
            AddInChildProcess.Run(typeof(DocumentCheckingTests), nameof(CheckOutlookReply));

        [Fact]
        public void ACurlyOpeningSingleQuoteInTheDocumentMatchesAPlainApostropheInTheAlert() =>
            Assert.True("‘the".EqualsToAlertText("'the"));

        [Fact]
        public void ASubAlertWhoseAlternativeIsAPlainReplacementIsBuilt()
        {
            var data = ((Elvera.Batteries.Errors.Result<Elvera.Api.Data.SubAlert, Elvera.Json.JsonError>.Ok) Elvera.Json.JsonR.readString(Elvera.Api.Data.SubAlert.jsonReader,
                "{\"id\":\"1\",\"transformJson\":{\"context\":{\"s\":4,\"e\":7},\"highlights\":[{\"s\":4,\"e\":7}],\"alternatives\":[{\"ops\":[{\"delete\":3},{\"insert\":\"the\"}]}]}}")).Item;
            var subAlert = new Elvera.AddIn.Model.MultiRangeAlerts.SubAlert(null, data);
            Assert.Single(subAlert.Alternatives);
        }

        [Fact]
        public void FourEditedParagraphsAreAllResynced() =>
            AddInChildProcess.Run(typeof(DocumentCheckingTests), nameof(EditFourParagraphs));

        [Fact]
        public void APlagiarismCheckForcedBeforeTheFirstRevisionDoesNotHoldUpTheTextCheck() =>
            AddInChildProcess.Run(typeof(DocumentCheckingTests), nameof(ForcePlagiarismFirst));

        public static void CheckWordDocument()
        {
            using (var checking = new WordChecking(() => new WordHost().New(Text)))
            {
                Assert.Equal(new[] { "It is the the end.\r", "A second second paragraph.\r" }, checking.Units.Select(u => u.Text));

                checking.Submit();
                var alerts = checking.PlaceReceivedAlerts().OrderBy(a => a.Context.GlobalStart).ToArray();

                // Each alert highlights the repetition, and its replacement drops the second word.
                Assert.Equal(new[] { "the the", "second second" }, alerts.Select(a => a.Highlights.Single().Text));
                Assert.Equal(new[] { Text.IndexOf("the the"), Text.IndexOf("second second") }, alerts.Select(a => a.Highlights.Single().GlobalStart));
                Assert.Equal(new[] { " the", " second" }, alerts.Select(a => a.Context.Text));
                Assert.Equal(checking.Units.ToArray(), alerts.Select(a => XAlert.GetAlertRangeUnit(a)));
            }
        }

        public static void EditWhileChecking()
        {
            using (var checking = new WordChecking(() => new WordHost().New(Text)))
            {
                checking.Submit();
                // Before the alerts of the first check are placed, the user replaces the second
                // "the" with "very"; the units follow the selection, as DocChecker has them do.
                checking.Document.Host.Select(Text.IndexOf("the end"), Text.IndexOf(" end"));
                checking.Document.Host.Type("very");
                checking.Sync.AddRangeToCheck(new NetOffice.WordApi.Application(null, checking.Document.Host).Selection.Range);
                checking.SyncUnits();
                checking.Submit();

                var edited = checking.Document.Text;
                Assert.Equal("It is the very end.\rA second second paragraph.\r", edited);
                var alert = Assert.Single(checking.PlaceReceivedAlerts(0));
                Assert.Equal("second second", alert.Highlights.Single().Text);
                Assert.Equal(edited.IndexOf("second second"), alert.Highlights.Single().GlobalStart);
            }
        }

        public static void IgnoreAndMute()
        {
            using (var checking = new WordChecking(() => new WordHost().New(Text + "Here here it is.\r")))
            {
                checking.Submit();
                var alerts = checking.PlaceReceivedAlerts().OrderBy(a => a.Context.GlobalStart).ToArray();
                Assert.Equal(3, checking.Alerts.Alerts.Count());

                checking.Alerts.Ignore(alerts[0]);
                checking.Alerts.CommitLastAction();
                Assert.Equal(alerts.Skip(1), checking.Alerts.Alerts.Select(a => a.ParentAlert).OrderBy(a => ((XAlert) a).Context.GlobalStart));

                // Muting one mutes its category, which the other repetitions share.
                checking.Alerts.Mute(alerts[1]);
                checking.Alerts.CommitLastAction();
                Assert.Empty(checking.Alerts.Alerts);
            }
        }

        public static void MeasureVisibleAlerts()
        {
            using (var checking = new WordChecking(() => new WordHost().New(Text)))
            {
                checking.Submit();
                // As DocChecker places an alert: its ranges in the document, within its unit.
                foreach (var alert in checking.PlaceReceivedAlerts())
                    foreach (var alertRange in alert.GetAllAlertRanges())
                        XAlertTag.CreateTagForAlertRange(alert, alertRange, ((XWordUnit) XAlert.GetAlertRangeUnit(alert)).Range.GetRangeIgnoreFormattingImproved(alertRange.Start, alertRange.Length));
                // The Office window of the document, at 144 DPI; the text starts 128 pixels down, a line 17.6 high.
                var scrolling = new ObservableProperty<bool>(false);
                var officeWindow = Mock.Of<IOfficeWindow>(w => w.Dpi == new PointF(144, 144) && w.Width == 960 && w.ScrollOrPositionChanging == scrolling);
                var word = new NetOffice.WordApi.Application(null, checking.Document.Host);
                var windows = new OfficeWindows(Mock.Of<IDocumentProvider>(p => p.GetCurrentDocument() == word.ActiveDocument),
                    Mock.Of<ICurrentWindowProvider>(p => p.GetCurrentWindow() == officeWindow));
                var manager = new AlertVisibilityManagerFactory(windows, new AlertVisibilityPriority()).Create(checking.Alerts);
                manager.OnTextAreaBoundsChanged(160, 720);
                void Measure() => manager.DoNextTaskYield().ToList();

                Measure();
                Assert.Equal(2, manager.VisibleAlerts.Count);
                var second = manager.VisibleAlerts.Single(a => a.HighlightText == "second second");
                var line = Assert.Single(second.PositionInfo);
                Assert.Equal(146, second.Top);
                Assert.Equal(146, line.Position.Y);
                // Word's 8 points after a paragraph, in the window's pixels.
                Assert.Equal(16, line.SpaceAfter);

                // Scrolled a line down: measured once the window has settled.
                scrolling.Set(true);
                word.ActiveDocument.ActiveWindow.SmallScroll(1);
                Measure();
                Assert.Equal(146, second.Top);
                scrolling.Set(false);
                Measure();
                Assert.Equal(128, second.Top);
                Assert.Equal(new[] { second }, manager.VisibleAlerts);
            }
        }

        public static void EditFourParagraphs()
        {
            using (var checking = new WordChecking(() => new WordHost().New("One.\rTwo.\rThree.\rFour.\rFive.\rSix.\rSeven.\r")))
            {
                // Four paragraphs, with unchanged ones between, are edited before the units sync.
                foreach (var word in new[] { "One", "Three", "Five", "Seven" })
                {
                    var at = checking.Document.Text.IndexOf(word + ".");
                    checking.Document.Host.Select(at + word.Length, at + word.Length);
                    checking.Document.Host.Type(" more");
                    checking.Sync.AddRangeToCheck(new NetOffice.WordApi.Application(null, checking.Document.Host).Selection.Range);
                }
                checking.SyncUnits();

                Assert.Equal(new[] { "One more.\r", "Two.\r", "Three more.\r", "Four.\r", "Five more.\r", "Six.\r", "Seven more.\r" },
                    checking.Units.Select(u => u.Text));
            }
        }

        public static void ForcePlagiarismFirst()
        {
            using (var checking = new WordChecking(() => new WordHost().New(Text)))
            {
                // Plagiarism is turned on before the document's text was ever sent.
                checking.Checker.ForcedPlagiarismSubmit();
                checking.Submit();

                var alerts = checking.PlaceReceivedAlerts(1);
                Assert.Equal(new[] { "the the", "second second" }, alerts.OrderBy(a => a.Context.GlobalStart).Select(a => a.Highlights.Single().Text));
            }
        }

        public static void CheckOutlookReply()
        {
            var outlook = new OutlookHost();
            var mail = outlook.Receive("Plans", "See you at the the office.\r", OlBodyFormat.olFormatPlain);
            outlook.Select(mail);
            var reply = outlook.Reply();
            outlook.Editor.Select(0, 0);
            outlook.Editor.Type("Thanks thanks, see you.");
            using (var checking = new WordChecking(() => reply.Editor, OfficeApplicationType.Outlook, reply.BodyFormat.ToCensoredTextSearchType()))
            {
                checking.Submit();

                var alert = Assert.Single(checking.PlaceReceivedAlerts());
                Assert.Equal("Thanks thanks", alert.Highlights.Single().Text);
                Assert.DoesNotContain("the the", checking.Server.ReceivedOf("submit_ot").Single().ToString());
            }
        }
    }
}
