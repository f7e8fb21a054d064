namespace Elvera.Domain.TextChecking.VBars.Models
{
    /// <summary>
    /// Why a rewrite bar is shown: idle text, a selection, or a signal from the checker.
    /// </summary>
    public enum VBarType
    {
        Idle,
        SelectionAlert,
        Signaling
    }
}
