namespace Elvera.AddIn.Interfaces {
    public enum SpellcheckingApp {
        ContextualSpelling,
        Grammar,
        Punctuation,
        SentenceStructure,
        Style,
        VocabularyUse,
        Plagiarism,
        AdvancedIssues
    }
}
