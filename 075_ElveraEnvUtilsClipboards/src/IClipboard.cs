namespace Elvera.Env.Utils.Clipboards
{
    public interface IClipboard
    {
        /// <summary>
        /// False when the clipboard could not be set, e.g. while another process holds it.
        /// </summary>
        bool CopyTextToClipboard(string text);

        /// <summary>
        /// With copy true the data stays on the clipboard after this process exits.
        /// </summary>
        void SetDataObject(object data, bool copy);
    }
}
