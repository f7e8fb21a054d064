/*
 * Checking settings made of per-app enabled flags, a genre and writing goals.
 */
using System.Collections.Generic;
using Elvera.Api.Data;

namespace Elvera.AddIn.Interfaces
{
  using Domain = Elvera.Api.Data.Domain;

  public class RegistryCheckingSettings
  {
    public RegistryCheckingSettings(Dictionary<string, bool> enabledApps, Genre genre, Goals goals)
    {
      // Null arguments fall back to defaults: an empty app map, the general genre, and goals with
      // general audience, neutral formality and general domain, so none of the three properties
      // starts null.
      this.EnabledApps = (System.Collections.Generic.IDictionary<string, bool>) enabledApps ?? (System.Collections.Generic.IDictionary<string, bool>) new Dictionary<string, bool>();
      this.Genre = genre ?? Genre.General;
      this.Goals = goals ?? new Goals(Audience.General, Formality.Neutral, Domain.General);
    }

    public System.Collections.Generic.IDictionary<string, bool> EnabledApps { get; set; }

    public Goals Goals { get; set; }

    public Genre Genre { get; set; }
  }
}
