namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// The names of the add-in's public callback methods that the ribbon XML tells Office to call.
    /// </summary>
    public interface IXmlRibbonConfiguration
    {
        string OnLoadHandlerName { get; }
        string OnActionHandlerName { get; }
        string OnToggleActionHandlerName { get; }
        string OnCommandActionHandlerName { get; }
        string OnCommandToggleActionHandlerName { get; }
        string GetLabelHandlerName { get; }
        string GetImageHandlerName { get; }
        string GetShowImageHandlerName { get; }
        string GetEnabledHandlerName { get; }
        string GetPressedHandlerName { get; }
        string GetVisibleHandlerName { get; }
        string GetSupertipHandlerName { get; }
    }
}
