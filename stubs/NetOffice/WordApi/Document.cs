// Stand-in for Office's object model: Word's Document.
namespace NetOffice.WordApi
{
    public class Document : _Document
    {
        public Document(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }
    }
}
