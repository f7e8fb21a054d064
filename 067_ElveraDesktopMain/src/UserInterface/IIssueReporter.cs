namespace Elvera.Desktop.Main.UserInterface
{
    /// <summary>
    /// The issue reporter's window, which collects the logs and files the ticket.
    /// </summary>
    public interface IIssueReporter
    {
        void Show();
    }
}
