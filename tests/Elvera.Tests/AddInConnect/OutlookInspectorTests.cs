using System.Drawing;
using System.Reactive.Concurrency;
using Elvera.AddIn.Connect;
using Moq;
using NetOffice.OutlookApi;
using NetOffice.StandIn;
using Xunit;
using OutlookInspector = Elvera.AddIn.Connect.OfficeWindow.OutlookInspector;
using Selection = NetOffice.WordApi.Selection;

namespace Elvera.Tests.AddInConnect
{
    /// <summary>
    /// The office window of a mail open in its own Outlook window (047's OfficeWindow.OutlookInspector):
    /// it hands the selection and right-click events of its mail's Word editor to Connect.
    /// </summary>
    public class OutlookInspectorTests
    {
        [Fact]
        public void AMailWindowStillHandsOnItsSelectionAfterAnotherMailWindowCloses()
        {
            var outlook = new OutlookHost();
            var first = outlook.Compose("First", "one");
            var second = outlook.Compose("Second", "two");
            var handler = new Mock<IDocumentEventsHandler>();
            // A scheduler that never runs: the native window hooks are not looked for.
            var scheduler = new HistoricalScheduler();
            var firstWindow = new OutlookInspector(new _Inspector(null, first), new PointF(96, 96), handler.Object, scheduler);
            var secondWindow = new OutlookInspector(new _Inspector(null, second), new PointF(96, 96), handler.Object, scheduler);

            outlook.Close(first.Mail);
            firstWindow.Dispose();
            second.Display();
            outlook.Editor.Select(0, 3);
            outlook.Editor.RightClick();

            handler.Verify(h => h.WordWindowSelectionChange(It.Is<Selection>(s => s.Document.EqualsOnServer(secondWindow.Document))), Times.Once);
            handler.Verify(h => h.WordWindowBeforeRightClick(It.Is<Selection>(s => s.Document.EqualsOnServer(secondWindow.Document)), ref It.Ref<bool>.IsAny), Times.Once);
            secondWindow.Dispose();
        }
    }
}
