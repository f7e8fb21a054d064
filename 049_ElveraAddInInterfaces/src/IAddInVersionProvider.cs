/*
 * Provides the add-in version both as a product string and as a Version.
 */
using System;

namespace Elvera.AddIn.Interfaces
{
  public interface IAddInVersionProvider
  {
    string AddInProductVersion { get; }

    Version AddInVersion { get; }
  }
}
