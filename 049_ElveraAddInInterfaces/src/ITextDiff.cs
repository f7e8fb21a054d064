namespace Elvera.AddIn.Interfaces
{
  /// <summary>
  /// A block of document text that changed and is sent for checking (the model's XTextDiff);
  /// IXChecker.TextChanged signals each one.
  /// </summary>
  public interface ITextDiff
  {
  }
}
