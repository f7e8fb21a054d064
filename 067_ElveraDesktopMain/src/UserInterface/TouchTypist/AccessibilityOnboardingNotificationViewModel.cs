using System.Collections.Generic;
using System.Collections.ObjectModel;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist
{
  /// <summary>
  /// Holds the text segments and the three shortcuts that the onboarding notice binds in its view.
  /// </summary>
  public class AccessibilityOnboardingNotificationViewModel : ViewModelBase
  {
    private readonly IEnumerable<AccessibilityTextSegment> _messageSegments;
    private readonly AccessibilityNotificationHotkey _playSoundHotkey;
    private readonly AccessibilityNotificationHotkey _applyHotkey;
    private readonly AccessibilityNotificationHotkey _closeHotkey;

    public IEnumerable<AccessibilityTextSegment> MessageSegments
    {
      get => _messageSegments;
      init => SetProperty(ref _messageSegments, value);
    }
    
    public AccessibilityNotificationHotkey PlaySoundHotkey
    {
      get => _playSoundHotkey;
      init => SetProperty(ref _playSoundHotkey, value);
    }
    
    public AccessibilityNotificationHotkey ApplyHotkey
    {
      get => _applyHotkey;
      init => SetProperty(ref _applyHotkey, value);
    }
    
    public AccessibilityNotificationHotkey CloseHotkey
    {
      get => _closeHotkey;
      init => SetProperty(ref _closeHotkey, value);
    }

    /// <summary>
    /// A new collection is built on every read, so later changes to the hotkey properties are not
    /// raised through it; entries may be null.
    /// </summary>
    public ObservableCollection<AccessibilityNotificationHotkey> Hotkeys => new()
    {
      PlaySoundHotkey, 
      ApplyHotkey, 
      CloseHotkey
    };
  }
}
