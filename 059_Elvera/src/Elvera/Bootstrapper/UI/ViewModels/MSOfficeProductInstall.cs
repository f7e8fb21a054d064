/*
 * Each alias shares its value with the member above, so ToString may return either name.
 */
namespace Elvera.Bootstrapper.UI.ViewModels;

public enum MSOfficeProductInstall
{
	Word,
	Outlook,
	Both,
	NoParams,
	OnlyWord = Word,
	OnlyOutlook = Outlook,
	WordAndOutlook = Both,
	NoOffice = NoParams
}
