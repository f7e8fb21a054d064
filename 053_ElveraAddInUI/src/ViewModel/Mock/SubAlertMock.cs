/*
 * Implements ISubAlert, IMultirangeAlert and IAlertUnderline without any data. Position members
 * are plain settable properties, range queries return new empty lists, and SimilarTo is always
 * false. The remaining getters keep their defaults, so ParentAlert and Label are null.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Api.Data;
using LanguageExt;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
  public class SubAlertMock : ISubAlert, IMultirangeAlert, IAlertUnderline
  {
    public int Top { get; set; }

    public List<AlertPositionInfo> PositionInfo { get; set; }

    public bool IsPositionRelative { get; set; }

    public bool HasFocusedHighlight => false;

    public IReadOnlyList<IAlertRange> GetAllAlertRanges()
    {
      return new List<IAlertRange>();
    }

    public IReadOnlyList<IMultirangeAlert> GetAllMultirangeAlerts()
    {
      return new List<IMultirangeAlert>();
    }

    public bool SimilarTo(IMultirangeAlert multirangeAlert)
    {
      return false;
    }

    public void FixExpendedToLeftRanges()
    {
    }

    public long LocalId { get; }

    public string HighlightText { get; }

    public IAlertRange Context { get; }

    public IReadOnlyList<IAlternative> Alternatives { get; }

    public IReadOnlyList<IHighlight> Highlights { get; }

    public IAlert ParentAlert { get; }

    /// <summary>
    /// Ignores the new parent, so ParentAlert still returns null after this call.
    /// </summary>
    public void UpdateParentAlert(IAlert newParentAlert)
    {
    }

    public string Label { get; }
  }
}
