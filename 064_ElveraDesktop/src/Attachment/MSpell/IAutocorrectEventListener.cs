namespace Elvera.Desktop.Attachment.MSpell
{
    /// <summary>
    /// Hears what autocorrect does in the text field and what the user does with it.
    /// </summary>
    public interface IAutocorrectEventListener
    {
        void OnAutocorrectEnabledChanged(bool isEnabled);

        void OnAutocorrectPopupShown();

        void OnAutocorrectReverted();

        void OnAutocorrectTriggered();
    }
}
