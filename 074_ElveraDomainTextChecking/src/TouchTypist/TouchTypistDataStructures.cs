/*
 * Holds the data a touch-typist trigger response carries, with every span given as begin and end
 * character offsets. Reversion and Preview each turn their span into a System.Range and build a
 * copy moved by an offset, so spans can follow edits made before them. Reversion.Format compares
 * its stored text with the text now at its span, and reports the edit as changed, removed or
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.TextChecking.Enums;

namespace Elvera.Domain.TextChecking.TouchTypist
{
  public readonly record struct TouchTypistTriggerResponse(
    int TouchTypistId,
    int[] AlertsToQuickApply,
    string Text,
    QuillDelta Delta,
    Transform? TransformJson,
    Reversion[] Reverts,
    Preview[] Previews,
    TextScope TextScope,
    TouchTypistIntelligenceMode? Mode,
    string CorrelationId);

  public readonly record struct Reversion(
    int RevertId,
    int HighlightBegin,
    int HighlightEnd,
    string Text)
  {
    private static readonly ILogger _logger = LoggingManager.GetLogger<Reversion>();

    public Range ToRange()
    {
      return new Range(HighlightBegin, HighlightEnd);
    }

    public Reversion ShiftBy(int offset)
    {
      // Both ends move by the same offset, so the length stays the same: a span of 4..9 shifted by
      // -2 becomes 2..7.
      return new Reversion(RevertId, HighlightBegin + offset, HighlightEnd + offset, Text);
    }

    public string Format(string currentText)
    {
      string? currentTextAtRange;
      try
      {
        // This throws when the span runs past currentText or ends before it begins. The catch then
        // treats the span as empty, which leads to the "removed" case.
        currentTextAtRange = currentText.Substring(HighlightBegin, HighlightEnd - HighlightBegin);
      }
      catch (Exception)
      {
        currentTextAtRange = string.Empty;
        _logger.DebugTagged(new LoggerTag[1] { LoggerTag.Editor },
          $"Failed to get text from {nameof(currentText)}", new Dictionary<string, string>());
      }


      string result;
      // For example, stored "cat" over current "dog" gives changed "cat". An empty current span
      // reports the stored text as removed. An empty stored text with text in the span reports
      // that span as added.
      if (!string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(currentTextAtRange))
      {
        result = $" changed \"{Text}\"";
      }
      else if (string.IsNullOrEmpty(currentTextAtRange))
      {
        result = $" removed \"{Text}\"";
      }
      else
      {
        result = $"added \"{currentTextAtRange}\"";
      }

      return result;
    }
  }

  public readonly record struct Preview(
    int Id,
    int Begin,
    int End,
    string Description,
    string? Replacement,
    QuillDelta Delta,
    TransformHighlight[]? Highlights,
    TransformHighlight? Highlight,
    int? RevertId)
  {
    /// <summary>
    /// Uses the single Highlight first and falls back to the first entry of Highlights, or null if
    /// Highlights is null. An empty Highlights array makes First throw.
    /// </summary>
    public TransformHighlight? HighlightIfAvailable => Highlight ?? Highlights?.First();

    public Range ToRange()
    {
      return new Range(Begin, End);
    }

    public Preview ShiftBy(int offset)
    {
      // Moves Start and End by the offset and keeps Type.
      TransformHighlight ShiftHighlight(TransformHighlight h)
      {
        return new TransformHighlight
        {
          Start = h.Start + offset,
          End = h.End + offset,
          Type = h.Type
        };
      }

      return this with
      {
        Begin = Begin + offset,
        End = End + offset,
        Highlight = Highlight is null
          ? null
          : ShiftHighlight(Highlight.Value),
        Highlights = Highlights?.Map(ShiftHighlight).ToArray()
      };
    }
  }

  public readonly record struct TextScope(int Begin, int End)
  {
    public Range ToRange()
    {
      return new Range(Begin, End);
    }
  }
}
