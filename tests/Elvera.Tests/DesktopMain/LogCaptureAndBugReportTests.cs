using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.Main.Controllers;
using Xunit;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// Log capture and bug reports as the desktop app's composition wires them.
    /// </summary>
    public class LogCaptureAndBugReportTests : IDisposable
    {
        private readonly DesktopAppHost _host = new DesktopAppHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public void UserTriggeredCaptureLogsToFileWithExtraLogsAndRestoresThemWhenTurnedOff()
        {
            var capture = _host.App.LogCaptureController;
            var logFile = _host.App.LoggingService.LogFilePath;

            capture.EnableFileLogging(true, LogCaptureController.LogCaptureReason.UserTrigger);
            capture.RegisterLogInvestigationMarker();

            Assert.True(capture.IsFileLoggingEnabled);
            Assert.True(_host.Settings.IsCapiLoggingEnabled);
            Assert.True(_host.Settings.EnableHighlightsExtraLogging);

            capture.EnableFileLogging(false, LogCaptureController.LogCaptureReason.UserTrigger);
            capture.RegisterLogInvestigationMarker();

            Assert.False(capture.IsFileLoggingEnabled);
            Assert.False(_host.Settings.IsCapiLoggingEnabled);
            Assert.False(_host.Settings.EnableHighlightsExtraLogging);
            var logged = File.ReadAllText(logFile);
            Assert.Contains("Investigation Mark #1", logged);
            Assert.DoesNotContain("Investigation Mark #2", logged);
        }

        [Fact]
        public async Task BugReportCreatesTicketThroughTheBusinessServiceAndRefusalIsReported()
        {
            await _host.App.StartAsync();
            var attachment = Path.Combine(_host.DataFolder, "logs.zip");
            File.WriteAllBytes(attachment, new byte[] { 1, 2, 3 });

            await _host.App.TicketCreator.Zendesk(new Ticket
            {
                Subject = "Cards don't open",
                Comment = "Clicking an underline does nothing.",
                ReportId = "report-1",
                Tags = new[] { "desktop", "logs" },
                IsPublic = false,
                AttachmentFilePath = attachment,
            });

            var ticket = _host.Api.Tickets.Tickets.Single();
            Assert.Equal(("Cards don't open", "report-1", "logs.zip", 3), (ticket.Subject, ticket.ReportId, ticket.AttachmentName, ticket.AttachmentLength));
            Assert.Equal(new[] { "desktop", "logs" }, ticket.Tags);

            await Assert.ThrowsAsync<TicketCreatorException>(() => _host.App.TicketCreator.Zendesk(new Ticket { Comment = "no subject" }));
        }
    }
}
