// Stand-in for Office's object model: Outlook's Explorer, with the events the add-in handles.
namespace NetOffice.OutlookApi
{
    public delegate void ExplorerSelectionChangeEventHandler();

    public delegate void BeforeFolderSwitchEventHandler(COMObject newFolder, ref bool cancel);

    public delegate void InlineResponseEventHandler(COMObject item);

    public class Explorer : _Explorer
    {
        public Explorer(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public Explorer(COMObject replacedObject)
            : base(replacedObject)
        {
        }

        public event ExplorerSelectionChangeEventHandler SelectionChangeEvent
        {
            add => Model.SelectionChange += value;
            remove => Model.SelectionChange -= value;
        }

        public event BeforeFolderSwitchEventHandler BeforeFolderSwitchEvent
        {
            add => Model.BeforeFolderSwitch += value;
            remove => Model.BeforeFolderSwitch -= value;
        }

        public event InlineResponseEventHandler InlineResponseEvent
        {
            add => Model.InlineResponseOpened += value;
            remove => Model.InlineResponseOpened -= value;
        }
    }
}
