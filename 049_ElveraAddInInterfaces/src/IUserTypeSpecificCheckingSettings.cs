/*
 * Adjusts checking per user type: maps genre and goals, picks a filter per alert, personalizes
 * settings, and lists filters beside the advanced and muted ones.
 */
using Elvera.Api.Data;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public interface IUserTypeSpecificCheckingSettings
  {
    ICheckingFilter AdvancedFilter { get; }
    ICheckingFilter MutedFilter { get; }
    Genre GetGenre(Genre genre);
    Goals GetGoals(Goals goals);
    ICheckingFilter GetCheckingFilterForAlert(Alert alert);
    ICheckingSettings PersonalizeSettings(ICheckingSettings checkingSettings);
    IEnumerable<ICheckingFilter> GetFilters();
  }
}
