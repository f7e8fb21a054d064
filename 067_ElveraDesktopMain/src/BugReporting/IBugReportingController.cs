/*
 * Contract for opening a bug report form, optionally carrying focused UI element details.
 */
namespace Elvera.Desktop.Main.BugReporting
{
	using Elvera.Desktop.Attachment.Focus;
	using LanguageExt;

	public interface IBugReportingController
	{
		void OpenBugReportForm();
		void OpenBugReportForm(Option<IElementInfo> elementInfo);
	}
}
