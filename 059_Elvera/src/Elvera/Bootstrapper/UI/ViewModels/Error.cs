/*
 * Values are compared as numeric codes, so UserCancelled must stay 1223.
 */
namespace Elvera.Bootstrapper.UI.ViewModels;

public enum Error
{
	UserCancelled = 1223, // 0x000004C7
}
