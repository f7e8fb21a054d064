/*
 * Shade of a page's close button: Dark by default, Light on media-player pages.
 */
namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public enum CloseButtonStyle
	{
		Light,
		Dark
	}
}
