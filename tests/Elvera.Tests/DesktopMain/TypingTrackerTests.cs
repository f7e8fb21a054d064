using System;
using System.Reactive.Subjects;
using System.Threading;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Main.Controllers.LongFormAssistant;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Common.Data;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The typing flag the assistant controllers read before moving the caret to an alert: set by
    /// a text change, cleared on its own once changes stop, and cleared and unhooked by Stop.
    /// </summary>
    public class TypingTrackerTests
    {
        private static VersionableText Text(uint version) =>
            new VersionableText("text " + version, new TextRevision(version), new TextChangeOriginByUser());

        [Fact]
        public void TextChangeMarksTypingUntilChangesStopAndStopUnhooks()
        {
            var changes = new Subject<VersionableText>();
            var tracker = new TypingTracker(changes, new TaskRunner());
            tracker.Start();

            changes.OnNext(Text(1));
            Assert.True(tracker.IsUserTyping);

            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (tracker.IsUserTyping && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
            }
            Assert.False(tracker.IsUserTyping);

            changes.OnNext(Text(2));
            Assert.True(tracker.IsUserTyping);
            tracker.Stop();
            Assert.False(tracker.IsUserTyping);

            changes.OnNext(Text(3));
            Assert.False(tracker.IsUserTyping);
        }
    }
}
