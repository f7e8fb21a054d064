using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist
{
  public static class InputBindingBehavior
  {
    /// <summary>
    /// An attached property that turns a hotkey collection into KeyBindings on the element it is
    /// set on.
    /// </summary>
    public static readonly DependencyProperty BindingsProperty =
      DependencyProperty.RegisterAttached(
        "Bindings",
        typeof(ObservableCollection<AccessibilityNotificationHotkey>),
        typeof(InputBindingBehavior),
        new PropertyMetadata(default(ObservableCollection<AccessibilityNotificationHotkey>), OnBindingsChanged));

    public static void SetBindings(UIElement element, ObservableCollection<AccessibilityNotificationHotkey> value)
    {
      element.SetValue(BindingsProperty, value);
    }

    public static ObservableCollection<AccessibilityNotificationHotkey> GetBindings(UIElement element)
    {
      return (ObservableCollection<AccessibilityNotificationHotkey>)element.GetValue(BindingsProperty);
    }

    private static void OnBindingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not UIElement element || e.NewValue is not ObservableCollection<AccessibilityNotificationHotkey> hotKeys)
      {
        return;
      }

      UpdateInputBindings(element, hotKeys);

      // Later changes to the collection rebuild the bindings. The handler is never detached, so an
      // old collection that changes again still rewrites this element's bindings.
      hotKeys.CollectionChanged += (sender, args) =>
      {
        UpdateInputBindings(element, hotKeys);
      };
    }

    private static void UpdateInputBindings(UIElement element, ObservableCollection<AccessibilityNotificationHotkey> hotKeys)
    {
      // Clearing first removes every input binding on the element, including any not added by this
      // behaviour, so each rebuild matches the collection exactly.
      element.InputBindings.Clear();

      foreach (var hotKey in hotKeys)
      {
        // Null entries are skipped, because the hotkeys that fill the collection may be unset.
        if (hotKey == null)
        {
          continue;
        }

        var inputBinding = new KeyBinding(hotKey.Command, hotKey.Key, hotKey.Modifiers);
        element.InputBindings.Add(inputBinding);
      }
    }
  }
}
