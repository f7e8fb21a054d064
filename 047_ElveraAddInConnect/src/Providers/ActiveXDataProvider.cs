/*
 * Holds fixed settings for hosting the ActiveX container: the expected container version, its
 * ProgID and the task pane title, all set once in the constructor.
 */
using System;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Connect.Providers
{
    public class ActiveXDataProvider : IActiveXDataProvider
    {
        public ActiveXDataProvider()
        {
            ExpectedActiveXContainerVersion = new System.Version("6.7.155.0");
            ActiveXContainerProgId = "Elvera.ActiveXContainer";
            CustomTaskPaneTitle = "Elvera";
        }

        public System.Version ExpectedActiveXContainerVersion { get; }
        public string ActiveXContainerProgId { get; }
        public string CustomTaskPaneTitle { get; }
    }
}
