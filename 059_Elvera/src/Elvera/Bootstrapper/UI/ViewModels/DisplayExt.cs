/*
 * Display modes for the bootstrapper UI; Unknown is the default zero value.
 */
namespace Elvera.Bootstrapper.UI.ViewModels;

public enum DisplayExt
{
	Unknown,
	Embedded,
	None,
	Passive,
	Full,
	UpdateMode,
	InvisibleMode
}
