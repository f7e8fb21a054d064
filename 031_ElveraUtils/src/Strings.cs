/*
 * Maps null, empty or whitespace-only strings to None; any other string becomes Some of itself.
 */
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Utils
{
    public static class Strings
    {
        public static Option<string> Optional(string maybeEmptyString) => !string.IsNullOrWhiteSpace(maybeEmptyString) ? Some(maybeEmptyString) : None;
    }
}
