namespace Elvera.Tracking.Gnar
{
    /// <summary>What was done to a measured object; its camel-cased name is the Gnar event's action (see OfficeAddinGnar).</summary>
    public enum ActionType
    {
        Init,
        Check,
        AddToDictionary,
        Apply,
        Focus,
        Ignore,
        ShowNext,
        ShowPrev,
        Undo,
        Click,
        Measure
    }
}
