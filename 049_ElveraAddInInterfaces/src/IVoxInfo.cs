/*
 * Company name, optional logo URL, and a style guide flag.
 */
using LanguageExt;

namespace Elvera.AddIn.Interfaces
{
  public interface IVoxInfo
  {
    string CompanyName { get; }
    Option<string> LogoUrl { get; }
    bool StyleGuideEnabled { get; }
  }
}
