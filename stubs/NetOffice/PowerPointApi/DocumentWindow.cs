// Stand-in for Office's object model: PowerPoint's DocumentWindow, named by the desktop app's wrappers only
// (no PowerPoint runs here, so nothing stands under it).
namespace NetOffice.PowerPointApi
{
    public class DocumentWindow : COMObject
    {
        public DocumentWindow(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }
    }
}
