/*
 * Builds a browser link for filing a bug report and opens it. Client identity, OS, runtime and
 * screen facts, plus optional focused-element details, become query-string parameters. These are
 * appended to the bug-reporting proxy URL supplied by the backend environment service. Both public
 * overloads end in the same URL-building path.
 */
namespace Elvera.Desktop.Main.BugReporting
{
	using Elvera.Desktop.Attachment.Focus;
	using Elvera.Desktop.Core;
	using Elvera.Services.Common.Interfaces;
	using Elvera.Utils;
	using LanguageExt;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;

	public class JiraBugReportingController: IBugReportingController
	{
		private readonly IWebHelper _webHelper;

		private readonly IAppIdentityProvider _appIdentityProvider;

		private readonly IEnvironmentInformationProvider _environmentInformationProvider;

		private readonly IBackendEnvironmentService _backendEnvironmentService;

		public JiraBugReportingController(IWebHelper webHelper, IAppIdentityProvider appIdentityProvider, IEnvironmentInformationProvider environmentInformationProvider, IBackendEnvironmentService backendEnvironmentService)
		{
			_webHelper = webHelper;
			_appIdentityProvider = appIdentityProvider;
			_environmentInformationProvider = environmentInformationProvider;
			_backendEnvironmentService = backendEnvironmentService;
		}

		public void OpenBugReportForm()
		{
			// None drops both the application parameter and the element section of the
			// description.
			OpenBugReportForm(Option<IElementInfo>.None);
		}

		public void OpenBugReportForm(Option<IElementInfo> focusedElement)
		{
			// Builds the URL and hands it to the web helper to open; nothing is returned to the
			// caller.
			_webHelper.OpenUrlInBrowser(PrepareCreateIssueUrl(focusedElement));
		}

		private string PrepareCreateIssueUrl(Option<IElementInfo> focusedElement)
		{
			// Values passed through Uri.EscapeDataString keep spaces, newlines and ampersands from
			// breaking the query string; the description in particular spans several lines.
			var queryParameters = new Dictionary<string, string>
			{
				{ "os", "windows" },
				{ "team", "llamawin" },
				{ "browser", "na" },
				{ "clientVersion", _appIdentityProvider.ClientVersion.ToString() },
				{ "platformVersion", Uri.EscapeDataString(_environmentInformationProvider.OSVersion.ToString()) },
				{ "description", Uri.EscapeDataString(CreateIssueDescription(focusedElement)) },
			};

			// The application key is added only when an element is present, giving a seventh pair
			// such as application=<executable name>.
			focusedElement.IfSome(elementInfo => queryParameters.Add("application", elementInfo.ExecutableName));
			// Pairs are joined as key=value with '&' and placed after '?', e.g.
			// proxyUrl?os=windows&team=llamawin&browser=na&clientVersion=...
			var querystring = string.Join("&", queryParameters.Select(q => $"{q.Key}={q.Value}"));

			return $"{_backendEnvironmentService.BugReportingProxyServiceUrl}?{querystring}";
		}

		private string CreateIssueDescription(Option<IElementInfo> focusedElement)
		{
			// Writes one line per fact; the caller escapes the finished text before it enters the
			// URL.
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Client: " + _appIdentityProvider.ClientId);
			sb.AppendLine($"Client version: {_appIdentityProvider.ClientVersion}");
			// The 64-bit suffix appears only when the OS reports itself as 64-bit; otherwise the
			// version stands alone.
			sb.AppendLine($"OS: {_environmentInformationProvider.OSVersion}{(_environmentInformationProvider.Is64BitOperatingSystem ? " 64-bit" : string.Empty)}");
			sb.AppendLine($"Runtime: {_environmentInformationProvider.RuntimeVersion}");
			sb.AppendLine($"Processor count: {_environmentInformationProvider.ProcessorCount}");
			sb.AppendLine($"Screen count: {_environmentInformationProvider.Screens.Count()}");
			// Screens is enumerated twice: once for the count and once for the comma-joined bounds
			// list.
			sb.AppendLine("Screens info: " + string.Join(", ", _environmentInformationProvider.Screens.Select(s => s.Bounds.ToString())));
			focusedElement.IfSome(elementInfo =>
			{
				// A blank line separates the element section from the environment section.
				sb.AppendLine();
				sb.AppendLine("Executable name: " + elementInfo.ExecutableName);
				sb.AppendLine($"Executable version: {elementInfo.ExecutableVersion}");
				sb.AppendLine("Element name: " + elementInfo.ElementName);
				// The stored path is reversed before joining, so if it holds A then B, the line
				// reads "B.ClassName (B.Name) -> A.ClassName (A.Name)".
				sb.AppendLine("Automation path: " + string.Join(" -> ", elementInfo.AutomationPath.Reverse().Select(p => p.ClassName + " (" + p.Name + ")")));
			});
			return sb.ToString();
		}

	}
}
