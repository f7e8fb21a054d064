// Stand-in for Office's object model: PowerPoint's Hyperlinks, named by the desktop app's wrappers only
// (no PowerPoint runs here, so nothing stands under it).
namespace NetOffice.PowerPointApi
{
    public class Hyperlinks : COMObject
    {
        public Hyperlinks(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }
    }
}
