/*
 * Mutable holder for a single error message string.
 */
namespace Elvera.Desktop.WebView.Move.Utils
{
    public class GOSError
    {
        public string ErrorMessage { get; set; }
    }
}
