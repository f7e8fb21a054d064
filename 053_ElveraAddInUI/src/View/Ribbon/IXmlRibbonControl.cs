namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// A control of the ribbon: Office calls its handlers back with the id it was given.
    /// </summary>
    public interface IXmlRibbonControl
    {
        string Id { get; }
    }
}
