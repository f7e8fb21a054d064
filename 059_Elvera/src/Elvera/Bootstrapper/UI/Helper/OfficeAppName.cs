/*
 * Office applications handled; values match the Word and Outlook members of
 * MSOfficeProductInstall.
 */
namespace Elvera.Bootstrapper.UI.Helper;

public enum OfficeAppName
{
	Word,
	Outlook
}
