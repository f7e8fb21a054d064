/*
 * One suggested replacement: the new text, its transform HTML and the original text.
 */
namespace Elvera.AddIn.Interfaces
{
  public class ReplacementInfo
  {
    public readonly string ReplacementText;
    public readonly string TransformHtml;
    public readonly string OriginalText;

    public ReplacementInfo(string replacementText, string transformHtml, string originalText)
    {
      this.ReplacementText = replacementText;
      this.TransformHtml = transformHtml;
      this.OriginalText = originalText;
    }

    /// <summary>
    /// Joins the parts with prefixes, so "an", "&lt;b&gt;", "a" gives r:an|t:&lt;b&gt;|o:a; null
    /// parts become empty text.
    /// </summary>
    public override string ToString() => "r:" + this.ReplacementText + "|t:" + this.TransformHtml + "|o:" + this.OriginalText;
  }
}
