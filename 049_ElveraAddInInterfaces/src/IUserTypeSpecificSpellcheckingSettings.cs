/*
 * Describes spellchecking rules that vary with the user's subscription: implementations report
 * freemium and readability flags, adjust genres, relate alerts to apps and restrict settings for
 * freemium users.
 */
namespace Elvera.AddIn.Interfaces
{
    using Elvera.Api.Data;

    // Provides spellchecking settings based on users subscription type.
    public interface IUserTypeSpecificSpellcheckingSettings
    {
        bool IsFreemium { get; }

        bool EnableReadability { get; }

        Genre GetGenre(Genre genre);

        SpellcheckingApp? GetSpellcheckingAppForAlert(Alert alert);

        SpellcheckingSettings DisableSpellcheckingAppsIfFreemium(SpellcheckingSettings spellcheckingSettings);
    }
}
