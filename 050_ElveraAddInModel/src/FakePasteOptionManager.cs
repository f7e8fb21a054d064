/*
 * Implements the paste-option interface with three methods that do nothing, leaving every document
 * and user setting unchanged.
 */
using Elvera.AddIn.Interfaces;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    internal class FakePasteOptionManager : IPasteOptionManager
    {
        public void DisablePasteOptions(Document document, IUserSettings userSettings)
        {
        }

        public void RestorePasteOptions(Document document, IUserSettings userSettings)
        {
        }

        public void TickEnsurePasteOptionsState(Document document, IUserSettings userSettings)
        {
        }
    }

}
