// Stand-in for Office's object model: Word's Words, the words of a range.
namespace NetOffice.WordApi
{
    public class Words : RangeCollection
    {
        public Words(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }
    }
}
