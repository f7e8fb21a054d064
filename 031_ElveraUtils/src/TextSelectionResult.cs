/*
 * Pairs a success flag with the selection's attributes; leaving the attributes out gives default,
 * where every attribute is None.
 */
namespace Elvera.Utils
{
  public readonly struct TextSelectionResult
  {
    public TextSelectionResult(bool success, TextSelectionAttributes textSelectionAttributes = default)
    {
      Success = success;
      TextSelectionAttributes = textSelectionAttributes;
    }

    public bool Success { get; }
    public TextSelectionAttributes TextSelectionAttributes { get; }
  }
}
