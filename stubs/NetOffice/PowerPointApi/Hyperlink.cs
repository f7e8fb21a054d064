// Stand-in for Office's object model: PowerPoint's Hyperlink, named by the desktop app's wrappers only
// (no PowerPoint runs here, so nothing stands under it).
namespace NetOffice.PowerPointApi
{
    public class Hyperlink : COMObject
    {
        public Hyperlink(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }
    }
}
