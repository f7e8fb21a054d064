/*
 * Extension method reporting whether the plagiarism app is enabled in the given spellchecking
 * settings.
 */
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model
{
    internal static class SpellcheckingSettingsEx
    {
        public static bool IsPlagiarismEnabled(this SpellcheckingSettings settings)
        {
            return settings.IsAppEnabled(SpellcheckingApp.Plagiarism);
        }
    }
}
