using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist
{
  public static class TextBlockInlineBindingHelper
  {
    public static readonly DependencyProperty BindableInlinesProperty =
      DependencyProperty.RegisterAttached(
          "BindableInlines",
          typeof(IEnumerable<Inline>),
          typeof(TextBlockInlineBindingHelper),
          new PropertyMetadata(null, OnBindableInlinesChanged));

    public static IEnumerable<Inline> GetBindableInlines(DependencyObject obj)
    {
      return (IEnumerable<Inline>)obj.GetValue(BindableInlinesProperty);
    }

    public static void SetBindableInlines(DependencyObject obj, IEnumerable<Inline> value)
    {
      obj.SetValue(BindableInlinesProperty, value);
    }

    private static void OnBindableInlinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not TextBlock textBlock)
      {
        return;
      }

      // Clearing happens before the type check, so setting null or a non-inline value leaves the
      // TextBlock empty.
      textBlock.Inlines.Clear();

      if (e.NewValue is not IEnumerable<Inline> newInlines)
      {
        return;
      }

      // Each inline is added to this TextBlock, so a source must not share Inline instances
      // between TextBlocks.
      foreach (var inline in newInlines)
      {
        textBlock.Inlines.Add(inline);
      }
    }
  }
}
