namespace Elvera.Desktop.Main.Feedback
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IFeedbackController
    {
    }
}
