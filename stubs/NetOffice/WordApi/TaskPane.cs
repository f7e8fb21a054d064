// Stand-in for Office's object model: Word's TaskPane (named by the add-in's interfaces only).
namespace NetOffice.WordApi
{
    public class TaskPane : COMObject
    {
        public TaskPane(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }
    }
}
