// Stand-in for Office's object model: Office's CustomTaskPane, over a NetOffice.StandIn.CustomPane.
using NetOffice.OfficeApi.Enums;
using NetOffice.StandIn;

namespace NetOffice.OfficeApi
{
    public delegate void CustomTaskPaneEventHandler(CustomTaskPane customTaskPaneInst);

    public class CustomTaskPane : COMObject
    {
        public CustomTaskPane(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private CustomPane Pane => Proxy<CustomPane>("CustomTaskPane");

        /// <summary>The control the pane holds, created from its ProgId.</summary>
        public object ContentControl => Pane.ContentControl;

        public bool Visible
        {
            get => Pane.Visible;
            set => Pane.SetVisible(value, this);
        }

        public int Width
        {
            get => Pane.Width;
            set => Pane.Width = value;
        }

        public MsoCTPDockPosition DockPosition
        {
            get => Pane.DockPosition;
            set => Pane.SetDockPosition(value, this);
        }

        public void Delete() => Pane.Delete();

        public event CustomTaskPaneEventHandler VisibleStateChangeEvent
        {
            add => Pane.VisibleStateChange += value;
            remove => Pane.VisibleStateChange -= value;
        }

        public event CustomTaskPaneEventHandler DockPositionStateChangeEvent
        {
            add => Pane.DockPositionStateChange += value;
            remove => Pane.DockPositionStateChange -= value;
        }
    }
}
