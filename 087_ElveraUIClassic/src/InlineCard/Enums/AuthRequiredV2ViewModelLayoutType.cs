/*
 * Names two layouts for an auth-required card: WarningIcon and CuriosityBlur.
 */
namespace Elvera.UI.Classic.InlineCard.Enums
{
	public enum AuthRequiredV2ViewModelLayoutType
	{
		WarningIcon,
		CuriosityBlur
	}
}
