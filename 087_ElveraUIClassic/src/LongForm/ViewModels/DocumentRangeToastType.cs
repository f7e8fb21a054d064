namespace Elvera.UI.Classic.LongForm.ViewModels
{
    /// <summary>
    /// The host whose page limit the toast names; OneNote has its own wording.
    /// </summary>
    public enum DocumentRangeToastType
    {
        Other,
        OneNote,
        Word
    }
}
