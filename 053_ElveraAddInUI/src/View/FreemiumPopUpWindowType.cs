/*
 * Names the kinds of freemium pop-up window, with Unset as a further member.
 */
namespace Elvera.AddIn.UI.View
{
    public enum FreemiumPopUpWindowType
    {
        Plagiarism,
        VocabularyEnhancement,
        Genre,
        AdvancedIssues,
        ZeroAdvancedIssues,
        Unset
    }
}
