namespace Elvera.AddIn.Interfaces
{
  public enum AlertType
  {
    Others,
    Plagiarism,
    SentenceStructure,
    Punctuation,
    Grammar,
    Vocabulary,
    ContextualSpelling,
    Spelling,
    Readability,
    SentenceVariety,
    Inconsistency,
    StyleGuide,
    FullSentenceRewrite,
  }
}
