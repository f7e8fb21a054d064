/*
 * Implements IAlert, IMultirangeAlert and IAlertUnderline with almost no data. The constructor
 * stores the alert type, filter, layout group and mute fields. Range queries return new empty
 * lists, similarity is always false, the action methods do nothing, and SubAlerts always holds two
 * SubAlertMock objects. Every other get-only member keeps its default value.
 */
using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Api.Data;
using LanguageExt;
using Newtonsoft.Json;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
  public class AlertMock : IAlert, IMultirangeAlert, IAlertUnderline
  {
    /// <summary>
    /// Only these five values are stored. The two mute strings reach their Option&lt;string&gt;
    /// properties through the library's implicit conversion.
    /// </summary>
    public AlertMock(AlertType alertType, ICheckingFilter checkingFilter = null, string cardLayoutGroup = null,
                     string cardLayoutMuteCategory = null, string cardLayoutMuteCategoryDescripiton = null)
    {
        AlertType = alertType;
        CheckingFilter = checkingFilter;
        CardLayoutGroup = cardLayoutGroup;
        CardLayoutMuteCategory = cardLayoutMuteCategory;
        CardLayoutMuteCategoryDescripiton = cardLayoutMuteCategoryDescripiton;
    }

    public int Top { get; set; }

    public List<AlertPositionInfo> PositionInfo { get; set; }

    public bool IsPositionRelative { get; set; }

    public bool HasFocusedHighlight => false;

    /// <summary>
    /// Returns a new empty list on each call, so no ranges are exposed and callers never share an
    /// instance.
    /// </summary>
    public IReadOnlyList<IAlertRange> GetAllAlertRanges()
    {
      return new List<IAlertRange>();
    }

    public IReadOnlyList<IMultirangeAlert> GetAllMultirangeAlerts()
    {
      return new List<IMultirangeAlert>();
    }

    /// <summary>
    /// Reports no similarity to any multirange alert, itself included.
    /// </summary>
    public bool SimilarTo(IMultirangeAlert multirangeAlert)
    {
      return false;
    }

    public void FixExpendedToLeftRanges()
    {
    }

    /// <summary>
    /// From here down, get-only properties that the constructor does not set keep their type's
    /// default: null for references, false or zero for values.
    /// </summary>
    public Api.Data.Alert Alert { get; }

    public string AlertId { get; }

    public bool IsNonCritical { get; }

    public bool Viewed { get; set; }

    public bool IsValid { get; set; }

    public string ExplanationHtml { get; }

    public string DetailsHtml { get; }

    public string ExamplesHtml { get; }

    public IEnumerable<ReplacementInfo> Replacements { get; }

    public string Title { get; }

    public string Category { get; }

    public string CategoryHuman { get; }

    public string Group { get; }

    public string CardLayoutGroup { get; }

    public ICheckingFilter CheckingFilter { get; }

    public SpellcheckingApp SpellcheckingApp { get; }

    public IComparable AlertPriority { get; }

    public string Todo { get; }

    public string Url { get; }

    public string Reference { get; }

    public bool IsIgnored { get; }

    public bool IsMuting { get; }

    public bool IsCompleted { get; }

    public bool IsUpdatable { get; }

    public IObservable<bool> IsRestored { get; }

    public bool IsUnknownWord { get; }

    public bool IsFree { get; }

    public bool IsPlagiarism { get; }

    public bool IsAdvanced { get; }

    public bool? UiShowTitle { get; }

    public bool? UiDidYouMean { get; }

    public bool? UiEnhancement { get; }

    public double? Progress { get; }

    public string ProgressMessage { get; }

    public AlertType AlertType { get; }

    public IReadOnlyList<string> Labels { get; }

    public bool IsFullSentenceRewrite { get; set; }

    public Option<string> CardLayoutMuteCategory { get; }

    public Option<string> CardLayoutMuteCategoryDescripiton { get; }

    public Option<string> VoxCompanyName { get; }
    public Option<string> VoxLogoUrl { get; }
    public long LocalId { get; }

    public string HighlightText { get; }

    public IAlertRange Context { get; }

    public IReadOnlyList<IAlternative> Alternatives { get; }

    public IReadOnlyList<IHighlight> Highlights { get; }

    public IAlert ParentAlert { get; }

    /// <summary>
    /// No lens form is produced, so callers receive null.
    /// </summary>
    public ILensAlert ToLensAlert()
    {
      return null;
    }

    /// <summary>
    /// The argument is discarded, so IsMuting stays false.
    /// </summary>
    public void Mute(bool mute)
    {
    }

    /// <summary>
    /// Initialized once per instance, so every read returns the same two-element list of distinct
    /// SubAlertMock objects.
    /// </summary>
    public IReadOnlyList<ISubAlert> SubAlerts { get; } = new List<ISubAlert> {new SubAlertMock(), new SubAlertMock()};
  }
}
