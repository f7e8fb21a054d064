/*
 * Declares the contract for pasting clipboard contents into Word, reporting success.
 */
namespace Elvera.Desktop.Attachment.MsOffice.Word
{
    public interface IMsWordApiPaster
    {
        bool TryPaste();
    }
}
