/*
 * Host application kinds stored as ushort; None is zero and thus the default.
 */
namespace Elvera.AddIn.Interfaces
{
  public enum OfficeApplicationType : ushort
  {
    None = 0,
    Word = 10,
    Outlook = 20,
    PowerPoint = 30,
    MicrosoftStore = 200, // 0x00C8
  }
}
