using System.Net;
using System.Text.RegularExpressions;
using Elvera.Api;

namespace Elvera.AddIn.UI.ViewModel
{
	internal static class CapiUtils {
		private static readonly Regex StripHtmlRe = new Regex(@"<[^>]*>", RegexOptions.Compiled | RegexOptions.CultureInvariant);

		public static string StripHtml(string source)
		{
			// Tags are removed before decoding, so encoded "&lt;b&gt;" survives as literal "<b>"
			// text.
			return WebUtility.HtmlDecode(StripHtmlRe.Replace(source, string.Empty));
		}
	}
}
