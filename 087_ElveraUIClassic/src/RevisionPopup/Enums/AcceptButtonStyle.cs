namespace Elvera.UI.Classic.RevisionPopup.Enums
{
    /// <summary>
    /// How a card's accept button looks; Hidden shows none.
    /// </summary>
    public enum AcceptButtonStyle
    {
        Hidden,
        RevisionAlertCard,
        FullSentenceRewriteCard,
        ModalCard,
        BufferCard,
        InfoCard,
        StandWithUkraine,
        TertiaryGrayWithIcon
    }
}
