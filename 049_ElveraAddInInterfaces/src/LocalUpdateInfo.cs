/*
 * Mutable record of an available update: version, optional constraints, source URL, local path,
 * SHA1 hash and update flags.
 */
using Elvera.Api.Interfaces;
using LanguageExt;
using System;
using Elvera.AddIn.Interfaces.Loc;

namespace Elvera.AddIn.Interfaces
{
  public class LocalUpdateInfo
  {
    public Version NewVersion;
    public Option<UpdateApiItemConstraints> Constraints;
    public string UpdateUrl;
    public string LocalUpdatePath;
    public string SHA1;
    public bool IsStrictSeverity;
    public bool HasCheckedForSilentUpdate;
    public bool CanCheckForSilentUpdate;
  }
}
