namespace Elvera.Bootstrapper.UI.ViewModels;

public enum MSOfficeProductInstall
{
	Word,
	Outlook,
	Both,
	NoParams
}
