namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The assistant's UI, where one has been chosen.
    /// </summary>
    public enum MaybeUiType
    {
        Undefined,
        Undetermined,
        Loader,
        LongForm
    }
}
