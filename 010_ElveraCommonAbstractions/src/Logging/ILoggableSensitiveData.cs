using LanguageExt;

namespace Elvera.Common.Logging
{
    /// <summary>
    /// User data that is written to logs only through an obfuscator when one is given.
    /// </summary>
    public interface ILoggableSensitiveData
    {
        string ToLoggableString(Option<ISensitiveDataObfuscator> obfuscator);
    }
}
