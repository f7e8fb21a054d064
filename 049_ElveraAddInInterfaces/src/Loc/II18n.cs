/*
 * Localization service: looks up strings by key with substitution values and exposes the current
 * cultures.
 */
using System.Globalization;

namespace Elvera.AddIn.Interfaces.Loc
{
    public interface II18N
    {
        CultureInfo CurrentCulture { get; }
        CultureInfo PluralCulture { get; }
        string Get(string key, params string[] subst);
        ILocalizableValues GetLocale();
    }
}
