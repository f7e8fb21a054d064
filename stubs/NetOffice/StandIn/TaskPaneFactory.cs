// Stand-in for Office's object model: Office's custom task pane factory, which creates the
// add-in's ActiveX control by its ProgId.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NetOffice.StandIn
{
    /// <summary>
    /// Office's task pane factory for a running Word or Outlook (hand it to the add-in's
    /// CTPFactoryAvailable). A control is found by the ProgId attribute of a loaded type.
    /// </summary>
    public sealed class TaskPaneFactory
    {
        private readonly object application;

        public TaskPaneFactory(object application)
        {
            this.application = application;
        }

        public List<CustomPane> Panes { get; } = new List<CustomPane>();

        internal CustomPane Create(string progId, string title, object window)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(LoadableTypes)
                .FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId)
                ?? throw new COMException("Class not registered: " + progId, unchecked((int)0x80040154));

            var pane = new CustomPane(this, title, Activator.CreateInstance(type), (window as COMObject)?.UnderlyingObject ?? window ?? ActiveWindow());
            Panes.Add(pane);
            return pane;
        }

        private object ActiveWindow()
        {
            switch (application)
            {
                case WordHost word:
                    return word.ActiveWindow;
                case OutlookHost outlook:
                    return (object)outlook.ActiveInspector ?? outlook.Explorer;
                default:
                    return null;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
