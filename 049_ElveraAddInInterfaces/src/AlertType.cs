/*
 * Categories an alert can belong to, exposed as IAlert.AlertType; Others is value zero, so it is
 * the default of an unset field.
 */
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
    VoxStyle,
    CheckMarker,
    UnknownWord,
    DirectReplace,
    PotentialProblem,
    PassiveVoice,
  }
}
