using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.Desktop.LogsCollection.UI.ViewModels;
using Elvera.Desktop.LogsCollection.UI.ViewModels.Controls;
using Elvera.Utils.Dispatching;
using ScreenCapture;
using Xunit;

namespace Elvera.Tests.UI
{
    /// <summary>
    /// The issue reporter's flow through its view models, from the first page to the final one.
    /// The ticket is handed to ITicketCreator, which 067's TicketCreator implements over the
    /// business API; here a ticket desk of the test's own takes it.
    /// </summary>
    public class IssueReportFlowTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "elvera-issue-report-" + Guid.NewGuid().ToString("N"));

        private class WindowSpy : IWindowService
        {
            public int Closes { get; private set; }

            public void Close() => Closes++;
        }

        private class TicketDesk : ITicketCreator
        {
            public int Refusals { get; set; }

            public List<Ticket> Tickets { get; } = new List<Ticket>();

            public int Attempts { get; private set; }

            public Task Zendesk(Ticket ticket)
            {
                Attempts++;
                if (Refusals-- > 0)
                {
                    throw new TicketCreatorException("refused", new InvalidOperationException());
                }

                Tickets.Add(ticket);
                return Task.CompletedTask;
            }
        }

        public void Dispose() => Directory.Delete(_root, true);

        private LogsCollectionFlow StartFlow(WindowSpy window, TicketDesk desk)
        {
            var logs = Directory.CreateDirectory(Path.Combine(_root, "logs", "desktop")).FullName;
            File.WriteAllText(Path.Combine(logs, "app.log"), "checking started");
            var work = Path.Combine(_root, "work");
            var flow = new LogsCollectionFlow(window, new InlineDispatcher(), new LogsCollectionMetricService(), desk,
                new LogsCollector(Path.Combine(_root, "logs"), work), new ScreenRecorder(), work);
            flow.Start();
            return flow;
        }

        private static T WaitForPage<T>(LogsCollectionWindowViewModel window) where T : PageViewModelBase
        {
            Assert.True(SpinWait.SpinUntil(() => window.CurrentPage is T && !window.CurrentPage.IsBusy, 5000), $"{typeof(T).Name} not shown; at {window.CurrentPage}");
            return (T)window.CurrentPage;
        }

        private static MessageBoxViewModel WaitForMessageBox(LogsCollectionWindowViewModel window)
        {
            Assert.True(SpinWait.SpinUntil(() => window.Overlay != null, 5000));
            return Assert.IsType<MessageBoxViewModel>(window.Overlay);
        }

        private static string[] ArchiveEntries(string path)
        {
            using (var archive = ZipFile.OpenRead(path))
            {
                return archive.Entries.Select(e => e.FullName).OrderBy(n => n).ToArray();
            }
        }

        [Fact]
        public void Recorded_report_walks_from_consent_to_the_final_page_and_files_the_ticket_with_logs_and_recording()
        {
            var window = new WindowSpy();
            var desk = new TicketDesk();
            var vm = StartFlow(window, desk).WindowViewModel;

            WaitForPage<LandingPageViewModel>(vm).SubmitCommand.Execute(null);
            WaitForPage<ConsentPageViewModel>(vm).SubmitCommand.Execute(null);
            var start = WaitForPage<StartScreenRecordingPageViewModel>(vm);
            Assert.True(vm.CanGoBack);
            start.SubmitCommand.Execute(null);
            var timeLimit = WaitForMessageBox(vm);
            Assert.Equal(Resources.StartScreenRecordingPage_TimeLimitExceededConsentDialog_Title, timeLimit.Title);
            timeLimit.OkCommand.Execute(null);
            WaitForPage<RecordingInProgressPageViewModel>(vm).SubmitCommand.Execute(null);

            var report = WaitForPage<ReportIssuePageViewModel>(vm);
            Assert.Null(vm.Overlay);
            Assert.False(vm.CanGoBack);
            Assert.True(SpinWait.SpinUntil(() => vm.Notification != null, 5000));
            Assert.Equal((Resources.ToastNotification_LogsCollected_Success, NotificationType.Success), (vm.Notification.Message, vm.Notification.Type));
            Assert.True(report.HasRecording);
            Assert.False(report.CanSubmit);
            report.SubmitCommand.Execute(null);
            Assert.Equal(0, desk.Attempts);

            report.Description = "The card stays after I accept it";
            report.Email = "me@example.com";
            report.ApplicationName = "Notepad";
            report.SubmitCommand.Execute(null);
            var final = WaitForPage<FinalZendeskFlowPageViewModel>(vm);
            var ticket = Assert.Single(desk.Tickets);
            Assert.Equal("Desktop issue report: Notepad", ticket.Subject);
            Assert.Equal("The card stays after I accept it\n\nContact: me@example.com", ticket.Comment);
            Assert.False(ticket.IsPublic);
            Assert.Equal($"logs_{ticket.ReportId}.zip", Path.GetFileName(ticket.AttachmentFilePath));
            Assert.Equal(new[] { "logs/desktop/app.log", $"recording_{ticket.ReportId}.mp4" }, ArchiveEntries(ticket.AttachmentFilePath));

            final.SubmitCommand.Execute(null);
            Assert.Equal(1, window.Closes);
        }

        [Fact]
        public void Logs_only_report_is_sent_again_when_the_ticket_service_refused_it()
        {
            var window = new WindowSpy();
            var desk = new TicketDesk { Refusals = 1 };
            var vm = StartFlow(window, desk).WindowViewModel;

            WaitForPage<LandingPageViewModel>(vm).SecondaryCommand.Execute(null);
            WaitForPage<ConsentPageViewModel>(vm).SubmitCommand.Execute(null);
            var report = WaitForPage<ReportIssuePageViewModel>(vm);
            Assert.False(report.HasRecording);
            report.Description = "Nothing is underlined";
            report.SubmitCommand.Execute(null);

            var tryAgain = WaitForMessageBox(vm);
            Assert.Equal(Resources.ReportIssuePage_TryAgainDialog_Title, tryAgain.Title);
            tryAgain.OkCommand.Execute(null);
            WaitForPage<FinalZendeskFlowPageViewModel>(vm);
            Assert.Equal(2, desk.Attempts);
            var ticket = Assert.Single(desk.Tickets);
            Assert.Equal(("Desktop issue report", "Nothing is underlined"), (ticket.Subject, ticket.Comment));
            Assert.Equal(new[] { "logs/desktop/app.log" }, ArchiveEntries(ticket.AttachmentFilePath));
            Assert.Equal(0, window.Closes);
        }
    }
}
