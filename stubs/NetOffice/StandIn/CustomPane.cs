// Stand-in for Office's object model: a custom task pane beside a window.
using System.Runtime.InteropServices;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.StandIn
{
    /// <summary>A task pane; its user may show or hide it, which raises VisibleStateChange.</summary>
    public sealed class CustomPane
    {
        private readonly TaskPaneFactory factory;
        private bool visible;
        private MsoCTPDockPosition dockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;

        internal CustomPane(TaskPaneFactory factory, string title, object contentControl, object window)
        {
            this.factory = factory;
            Title = title;
            ContentControl = contentControl;
            Window = window;
        }

        public string Title { get; }

        public object ContentControl { get; }

        /// <summary>The window the pane belongs to (a WordWin, OutlookExplorer or OutlookInspector).</summary>
        public object Window { get; }

        public bool Deleted { get; private set; }

        public int Width { get; set; } = 300;

        public bool Visible
        {
            get => visible;
            set => SetVisible(value, null);
        }

        public MsoCTPDockPosition DockPosition
        {
            get => dockPosition;
            set => SetDockPosition(value, null);
        }

        internal CustomTaskPaneEventHandler VisibleStateChange;
        internal CustomTaskPaneEventHandler DockPositionStateChange;

        internal void SetVisible(bool value, CustomTaskPane sender)
        {
            RequireAlive();
            if (visible == value)
            {
                return;
            }

            visible = value;
            VisibleStateChange?.Invoke(sender ?? new CustomTaskPane(null, this));
        }

        internal void SetDockPosition(MsoCTPDockPosition value, CustomTaskPane sender)
        {
            RequireAlive();
            if (dockPosition == value)
            {
                return;
            }

            dockPosition = value;
            DockPositionStateChange?.Invoke(sender ?? new CustomTaskPane(null, this));
        }

        internal void Delete()
        {
            RequireAlive();
            Deleted = true;
            factory.Panes.Remove(this);
        }

        private void RequireAlive()
        {
            if (Deleted)
            {
                throw new COMException("The taskpane has been deleted or is otherwise no longer valid.", unchecked((int)0x800A01A8));
            }
        }
    }
}
