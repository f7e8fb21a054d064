// Stand-in for Office's object model: Word's Characters, the characters of a range.
namespace NetOffice.WordApi
{
    public class Characters : RangeCollection
    {
        public Characters(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }
    }
}
