/*
 * Word is the zero value, so a defaulted field reads as Word, not Unknown.
 */
namespace Elvera.AddIn.Interfaces {
    public enum OfficeApplicationType {
        Word, Outlook, Unknown
    }
}
