/*
 * Builds text ranges from a UI Automation text pattern by cloning the document range and moving
 * its endpoints in character units.
 */
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
  public static class UIAutomationTextPatternExtensions
  {
    public static IUIAutomationTextRange GetDocumentRange(this IUIAutomationTextPattern textPattern)
    {
      // The clone keeps the endpoint moves off DocumentRange's own object; the forward-then-back
      // move of the start is a round trip when the start already sits on a character.
      var textRange = textPattern.DocumentRange.Clone();
      textRange.MoveEndpointByUnit(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start, TextUnit.TextUnit_Character, 1);
      textRange.MoveEndpointByUnit(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start, TextUnit.TextUnit_Character, -1);
      return textRange;
    }

    /// <summary>
    /// Returns length characters starting location characters after the first position whose
    /// one-character span has text. Example: if the first position yields empty text and "Hello"
    /// follows, location 1 and length 3 give "ell".
    /// </summary>
    public static IUIAutomationTextRange GetTextRangeDeprecated(this IUIAutomationTextPattern textPattern, int location, int length)
    {
      var textRange = textPattern.GetDocumentRange();

      textRange.MoveEndpointByRange
      (
          TextPatternRangeEndpoint.TextPatternRangeEndpoint_End,
          textRange,
          TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start
      );

      while (true)
      {
        textRange.MoveEndpointByUnit(TextPatternRangeEndpoint.TextPatternRangeEndpoint_End, TextUnit.TextUnit_Character, 1);

        // Stops when the one-character span has text, or when the end could not move (start equals
        // end) at the end of the document, leaving an empty range there.
        if (textRange.GetText().Length != 0 || textRange.CompareEndpoints(
            TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start, textRange,
            TextPatternRangeEndpoint.TextPatternRangeEndpoint_End) == 0)
        {
          break;
        }

        // Collapses onto the end to step past a position that produced no text.
        textRange.MoveEndpointByRange
        (
            TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start,
            textRange,
            TextPatternRangeEndpoint.TextPatternRangeEndpoint_End
        );
      }

      textRange.MoveEndpointByUnit(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start,
          TextUnit.TextUnit_Character, location);

      // Collapses onto the new start so length is counted from there.
      textRange.MoveEndpointByRange
      (
          TextPatternRangeEndpoint.TextPatternRangeEndpoint_End,
          textRange,
          TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start
      );

      textRange.MoveEndpointByUnit(TextPatternRangeEndpoint.TextPatternRangeEndpoint_End,
          TextUnit.TextUnit_Character, length);

      return textRange;
    }
  }
}
