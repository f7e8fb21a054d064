// Stand-in for Office's object model: Office's CommandBars of an Outlook explorer.
using NetOffice.StandIn;

namespace NetOffice.OfficeApi
{
    public class CommandBars : COMObject
    {
        public CommandBars(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        /// <summary>Runs a built-in command by its Office id, as its ribbon button does.</summary>
        public void ExecuteMso(string idMso) => Proxy<OutlookExplorer>(nameof(ExecuteMso)).ExecuteMso(idMso);
    }
}
