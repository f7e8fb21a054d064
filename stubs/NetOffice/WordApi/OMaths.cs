// Stand-in for Office's object model: Word's OMaths, the equations in a range.
namespace NetOffice.WordApi
{
    public class OMaths : COMObject
    {
        public OMaths(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        /// <summary>The documents here hold text only: nothing in them is an equation.</summary>
        public int Count => 0;
    }
}
