using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Windows;
using Elvera.AddIn.Connect.ActiveX;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// The add-in's sidebar in Office: a custom task pane beside the document's window, made by
    /// Office's task pane factory from the ActiveX container (048), which hosts the WPF sidebar.
    /// The pane is created when the sidebar is first set or shown.
    /// </summary>
    public class ElveraTaskPane : IElveraTaskPane
    {
        private const int MinimumWidth = 300;

        private readonly ICTPFactory taskPaneFactory;
        private readonly IActiveXDataProvider activeXData;
        private readonly ILoggerEx log;
        private readonly BehaviorSubject<bool> visibility = new BehaviorSubject<bool>(false);
        private IOfficeWindow officeWindow;
        private CustomTaskPane taskPane;
        private ActiveXContainer container;
        private UIElement sidebarUi;

        public ElveraTaskPane(IOfficeWindow officeWindow, ICTPFactory taskPaneFactory, IActiveXDataProvider activeXData, ILoggerEx log)
        {
            this.officeWindow = officeWindow;
            this.taskPaneFactory = taskPaneFactory;
            this.activeXData = activeXData;
            this.log = log;
        }

        public IObservable<bool> VisibilityChanged => visibility.DistinctUntilChanged();

        public bool IsVisible => taskPane != null && taskPane.Visible;

        public void UpdateOfficeWindow(IOfficeWindow window)
        {
            officeWindow = window;
        }

        public UIElement GetSidebarUi() => sidebarUi;

        public void SetSidebarUi(UIElement addInUi)
        {
            EnsureTaskPane();
            sidebarUi = addInUi;
            container.SetContent(addInUi, message => log.Debug(message));
        }

        public void ShowIfHidden(bool setMinWidth = false)
        {
            EnsureTaskPane();
            if (!taskPane.Visible)
            {
                taskPane.Visible = true;
            }

            if (setMinWidth)
            {
                EnsureMinimumWidth();
            }
        }

        public void HideIfVisible()
        {
            if (taskPane != null && taskPane.Visible)
            {
                taskPane.Visible = false;
            }
        }

        public void EnsureMinimumWidth()
        {
            if (taskPane != null && taskPane.Width < MinimumWidth)
            {
                taskPane.Width = MinimumWidth;
            }
        }

        public void Close()
        {
            if (taskPane == null)
            {
                return;
            }

            try
            {
                taskPane.VisibleStateChangeEvent -= OnVisibleStateChange;
                taskPane.Delete();
            }
            catch (COMException e)
            {
                throw new TaskPaneCloseException(e);
            }
            finally
            {
                taskPane = null;
                visibility.OnNext(false);
            }
        }

        private void EnsureTaskPane()
        {
            if (taskPane != null)
            {
                return;
            }

            var progId = activeXData.ActiveXContainerProgId;
            try
            {
                taskPane = taskPaneFactory.CreateCTP(progId, activeXData.CustomTaskPaneTitle, officeWindow?.COMObject);
            }
            catch (COMException e)
            {
                throw new UnableToCreateActiveXContainerException(progId, e);
            }

            container = taskPane.ContentControl as ActiveXContainer
                        ?? throw new UnableToCreateActiveXContainerException(progId, null);

            var version = container.GetVersion();
            if (version != activeXData.ExpectedActiveXContainerVersion)
            {
                throw new ActiveXContainerVersionMismatchException(activeXData.ExpectedActiveXContainerVersion, version);
            }

            taskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
            taskPane.VisibleStateChangeEvent += OnVisibleStateChange;
            log.Debug($"Task pane created: {progId} {version}");
        }

        private void OnVisibleStateChange(CustomTaskPane pane)
        {
            visibility.OnNext(pane.Visible);
        }
    }
}
