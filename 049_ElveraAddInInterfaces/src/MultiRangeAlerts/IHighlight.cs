namespace Elvera.AddIn.Interfaces.MultiRangeAlerts
{
    
    /// <summary>
    /// The type defines whether highlight should be focused or not.
    /// </summary>
    public enum HighlightType
    {
        /// <summary>
        /// Main is value 0, so an unset HighlightType reads as Main.
        /// </summary>
        Main,
        Focus,
        Both,
        Hide
    }
    
    public interface IHighlight: IAlertRange
    {
        HighlightType Type { get;}
    }
}
