/*
 * Immutable snapshot of one add-in entry gathered for diagnostics, one of the IAddinInfo shapes
 * alongside COM add-in and error entries.
 */
using System;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public class AddinInfo : IAddinInfo
  {
    /// <summary>
    /// Every argument is stored unchanged; nothing is validated, so null strings pass through.
    /// </summary>
    public AddinInfo(
      string type,
      int index,
      string name,
      bool installed,
      string path,
      bool autoload,
      bool complied,
      int creator)
    {
      this.Type = type;
      this.Index = index;
      this.Name = name;
      this.Installed = installed;
      this.Path = path;
      this.Autoload = autoload;
      this.Complied = complied;
      this.Creator = creator;
    }

    public string Type { get; }

    public int Index { get; }

    public string Name { get; }

    public bool Installed { get; }

    public string Path { get; }

    public bool Autoload { get; }

    public bool Complied { get; }

    public int Creator { get; }
  }
}
