/*
 * One checking alert as the UI sees it: it wraps the API alert with its ID, HTML explanation,
 * details and examples, suggested replacements, category and group labels, and card layout mute
 * settings. Option marks values that may be absent, and nullable booleans mark UI flags that may
 * be unset. It reports state such as ignored, muting, completed and progress, carries sub-alerts
 * and underline placement through its base interfaces, and can become a lens alert or be muted.
 */
using Elvera.Api.Data;
using Elvera.AddIn.Interfaces.Loc;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Batteries;
using LanguageExt;
using System;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public interface IAlert : IMultirangeAlert, IAlertUnderline
  {
    Api.Data.Alert Alert { get; }

    string AlertId { get; }

    bool IsNonCritical { get; }

    bool Viewed { get; set; }

    string ExplanationHtml { get; }

    string DetailsHtml { get; }

    string ExamplesHtml { get; }

    IEnumerable<ReplacementInfo> Replacements { get; }

    string Title { get; }

    string Category { get; }

    string CategoryHuman { get; }

    string Group { get; }

    string CardLayoutGroup { get; }

    Option<string> CardLayoutMuteCategory { get; }

    Option<string> CardLayoutMuteCategoryDescripiton { get; }

    ICheckingFilter CheckingFilter { get; }

    global::System.IComparable AlertPriority { get; }

    string Todo { get; }

    string Url { get; }

    string Reference { get; }

    Option<string> VoxCompanyName { get; }

    Option<string> VoxLogoUrl { get; }

    bool IsIgnored { get; }

    bool IsMuting { get; }

    bool IsCompleted { get; }

    bool IsUpdatable { get; }

    global::System.IObservable<bool> IsRestored { get; }

    bool IsUnknownWord { get; }

    bool IsFree { get; }

    bool IsPlagiarism { get; }

    bool IsAdvanced { get; }

    bool? UiShowTitle { get; }

    bool? UiDidYouMean { get; }

    bool? UiEnhancement { get; }

    double? Progress { get; }

    string ProgressMessage { get; }

    AlertType AlertType { get; }

    IReadOnlyList<string> Labels { get; }

    IReadOnlyList<ISubAlert> SubAlerts { get; }

    ILensAlert ToLensAlert();

    void Mute(bool mute);
  }
}
