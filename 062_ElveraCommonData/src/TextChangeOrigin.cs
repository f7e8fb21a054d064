namespace Elvera.Domain.TextChecking.Editor {
  /// <summary>
  /// Who made a change of a text.
  /// </summary>
  public abstract record TextChangeOrigin;

  public sealed record TextChangeOriginByUser : TextChangeOrigin;

  public sealed record TextChangeOriginByTouchTypist : TextChangeOrigin;
}
