/*
 * Enumerates installer kinds, with an Unknown fallback.
 */
using LanguageExt;

namespace Elvera.Desktop.Gnar {
  public enum InstallerType {
    /// <summary>
    /// Value zero, so default(InstallerType) yields Unknown.
    /// </summary>
    Unknown,
    V1,
    V2
  }
}
