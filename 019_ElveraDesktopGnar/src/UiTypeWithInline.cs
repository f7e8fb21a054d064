namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The UI a user works in; Inline is the underlines in the field itself.
    /// </summary>
    public enum UiTypeWithInline
    {
        Inline,
        ShortForm,
        LongForm,
        Cheetah,
        Assistant,
        Classic
    }
}
