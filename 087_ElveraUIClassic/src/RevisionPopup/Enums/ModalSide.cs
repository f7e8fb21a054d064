namespace Elvera.UI.Classic.RevisionPopup.Enums
{
    /// <summary>
    /// The side of a two-sided card that is shown.
    /// </summary>
    public enum ModalSide
    {
        Front,
        Back
    }
}
