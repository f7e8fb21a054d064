/*
 * Two appearance choices for the onboarding close button.
 */
namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public enum CloseButtonStyle
	{
		Light,
		Dark
	}
}
