/*
 * Supplies the ActiveX container ProgId, its expected version and the task pane title.
 */
using System;

namespace Elvera.AddIn.Interfaces
{
  public interface IActiveXDataProvider
  {
    string ActiveXContainerProgId { get; }

    string CustomTaskPaneTitle { get; }

    Version ExpectedActiveXContainerVersion { get; }
  }
}
