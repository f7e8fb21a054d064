/*
 * Lightweight view of a document: identity, path, text, edit rights and its optional task pane.
 */
using LanguageExt;
using NetOffice.WordApi;

namespace Elvera.AddIn.Interfaces
{
  public interface IDocumentSlim
  {

    string Id { get; }
    string Name { get; }
    string Path { get; }
    string Text { get; }

    bool? HasEditSelectionRights { get; }

    Option<TaskPane> AssociatedTaskPane { get; }
  }
}
