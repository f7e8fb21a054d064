// Stand-in for Office's object model: Outlook's Inspector.
namespace NetOffice.OutlookApi
{
    public class Inspector : _Inspector
    {
        public Inspector(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public Inspector(COMObject replacedObject)
            : base(replacedObject)
        {
        }
    }
}
