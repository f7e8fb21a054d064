namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    /// <summary>
    /// Marks a view drawn over the field that is no highlight box: it is not measured or hit as
    /// one.
    /// </summary>
    public interface INonHighlightBoxView
    {
    }
}
