/*
 * Implements IGOSJavaScriptConsoleExport with no state and only an empty constructor.
 */
using EnumParser;

namespace Elvera.Gos.Sdk
{
    public class GOSJavaScriptConsole : IGOSJavaScriptConsoleExport
    {
        public GOSJavaScriptConsole()
        {
        }
    }
}
