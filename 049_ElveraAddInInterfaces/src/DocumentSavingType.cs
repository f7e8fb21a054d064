/*
 * Ways a document save can finish, including a cancelled UI save and an exception.
 */
using System;

namespace Elvera.AddIn.Interfaces
{
  public enum DocumentSavingType
  {
    AfterSave,
    AfterUiSave,
    CancelUiSave,
    AfterAutoSave,
    Exception,
  }
}
