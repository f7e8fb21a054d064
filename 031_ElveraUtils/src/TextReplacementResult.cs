namespace Elvera.Utils
{
  /// <summary>
  /// Outcome of one text replacement in the target app.
  /// </summary>
  public readonly record struct TextReplacementResult(TextReplacementStatus Status);
}
