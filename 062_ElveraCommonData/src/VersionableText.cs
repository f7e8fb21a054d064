using Elvera.Common.Data;

namespace Elvera.Domain.TextChecking.Editor {
  /// <summary>
  /// A text with its revision and the origin of the change that produced it.
  /// </summary>
  public sealed record VersionableText (string Value, TextRevision Revision, TextChangeOrigin CurrentOrigin) {
    public bool IsUserChange () => CurrentOrigin is TextChangeOriginByUser;

    public bool IsNotTouchTypistChange () => CurrentOrigin is not TextChangeOriginByTouchTypist;
  }
}
