/*
 * Alert categories, then host application and site names, then State-prefixed category entries.
 * Values are implicit and sequential, so inserting or reordering members changes every later
 * value.
 */
namespace Elvera.AddIn.Interfaces {
    public enum SpellcheckingApp {
        ContextualSpelling,
        Grammar,
        Punctuation,
        SentenceStructure,
        Style,
        VocabularyUse,
        Plagiarism,
        AdvancedIssues,
        Correctness,
        Enhancement,
        VocabularyEnhancement,
        Sso,

        Word,
        Outlook,
        GoogleDocs,
        Firefox,
        SharepointOnline,
        LinkedIn,
        SalesForce,
        ServiceNow,

        StateContextualSpelling,
        StateGrammar,
        StatePlagiarism,
        StatePunctuation,
        StateSentenceStructure,
        StateStyle,
        StateVocabulary
    }
}
