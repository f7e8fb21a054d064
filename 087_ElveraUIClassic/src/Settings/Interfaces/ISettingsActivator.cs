namespace Elvera.UI.Classic.Settings.Interfaces;

/// <summary>
/// An interface that controls how the settings window is activated.
/// </summary>
public interface ISettingsActivator
{
  /// <summary>
  /// A method that shows the settings window.
  /// </summary>
  void ActivateSettings();

  /// <summary>
  /// A method that hides the settings window.
  /// </summary>
  void HideSettings();
}
