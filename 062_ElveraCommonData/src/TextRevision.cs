namespace Elvera.Common.Data {
  /// <summary>
  /// Names one state of a text; contexts computed against the same state carry equal revisions.
  /// </summary>
  public readonly record struct TextRevision (uint Version);
}
