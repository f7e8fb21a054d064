using Elvera.Common.Logging;
using LanguageExt;
using System.ComponentModel;

namespace Elvera.Domain.TextChecking.Editor
{
	public readonly struct SensitiveUserText : ILoggableSensitiveData
	{
		public string Text { get; }

		public SensitiveUserText(string text)
		{
			Text = text ?? string.Empty;
		}

		public string ToLoggableString(Option<ISensitiveDataObfuscator> obfuscator)
		{
			string sensitiveText = Text;
			// Copied to a local because a lambda in a struct can't capture this.
			return obfuscator.Map((ISensitiveDataObfuscator o) => o.Obfuscate(sensitiveText)).IfNone(sensitiveText);
		}
	}
}
