/*
 * Three operations on a Word document's paste options, each also given user settings: disable,
 * restore, and a tick-named call that ensures their state.
 */
using Elvera.AddIn.Interfaces;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    public interface IPasteOptionManager
    {
        void DisablePasteOptions(Document document, IUserSettings userSettings);
        void RestorePasteOptions(Document document, IUserSettings userSettings);
        void TickEnsurePasteOptionsState(Document document, IUserSettings userSettings);
    }
}
