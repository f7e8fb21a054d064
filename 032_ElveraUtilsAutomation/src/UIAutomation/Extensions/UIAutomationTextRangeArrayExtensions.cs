/*
 * Turns a UIA text range array into a lazy sequence; a null array gives an empty sequence, and
 * each element is fetched with GetElement only when enumerated.
 */
using System.Collections.Generic;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
  public static class UIAutomationTextRangeArrayExtensions
  {
    public static IEnumerable<IUIAutomationTextRange> ToEnumerable(this IUIAutomationTextRangeArray textRangeArray)
    {
      int count = textRangeArray?.Length ?? 0;
      for (int i = 0; i < count; i++)
      {
        yield return textRangeArray.GetElement(i);
      }
    }
  }
}
