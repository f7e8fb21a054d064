namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Which of the assistant's surfaces an event comes from; Unknow when it isn't told.
    /// </summary>
    public enum UiTypeExtended
    {
        Unknow,
        None,
        Classic,
        Overlay,
        RevPopup,
        AssistantLongForm,
        OldCheetahUi,
        NewCheetahUi,
        MergedCheetahUi
    }
}
