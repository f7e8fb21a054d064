/*
 * Supplies fixed settings for hosting the ActiveX container: the container version it expects, the
 * ProgID used to create it, and the title of the custom task pane.
 */
using Elvera.AddIn.Interfaces;
using System;

namespace Elvera.AddIn.Connect
{
    public class ActiveXDataProvider : IActiveXDataProvider
    {
        public ActiveXDataProvider()
        {
            ExpectedActiveXContainerVersion = new Version("6.7.155.0");
            ActiveXContainerProgId = "Elvera.ActiveXContainer";
            CustomTaskPaneTitle = "Elvera";
        }

        public Version ExpectedActiveXContainerVersion { get; }
        public string ActiveXContainerProgId { get; }
        public string CustomTaskPaneTitle { get; }
    }
}
