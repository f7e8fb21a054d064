/*
 * Which hosts a setting covers: all, Word, Outlook or none.
 */
namespace Elvera.AddIn.Interfaces {
    public enum UnderlineEngineAppSettings {
        All, Word, Outlook, None
    }
}
