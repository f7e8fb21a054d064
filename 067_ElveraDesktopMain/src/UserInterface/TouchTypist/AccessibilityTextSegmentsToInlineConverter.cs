using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist
{
  /// <summary>
  /// Converts text segments into WPF Runs, making bold segments DemiBold, for use with
  /// TextBlockInlineBindingHelper.
  /// </summary>
  public class AccessibilityTextSegmentsToInlineConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is not IEnumerable<AccessibilityTextSegment> segments)
      {
        // A value that is not a segment sequence, including null, produces null, and the target
        // TextBlock is then left empty.
        return null;
      }

      var inlines = new List<Inline>();

      foreach (var segment in segments)
      {
        var run = new Run(segment.Content);

        if (segment.IsBold)
        {
          run.FontWeight = FontWeights.DemiBold;
        }

        inlines.Add(run);
      }

      // A fresh list is built on every conversion, because an Inline can belong to only one
      // TextBlock at a time.
      return inlines;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
