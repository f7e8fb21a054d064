// Stand-in for Office's object model: Outlook's Application, over a NetOffice.StandIn.OutlookHost.
using NetOffice.StandIn;

namespace NetOffice.OutlookApi
{
    public delegate void QuitEventHandler();

    public class Application : COMObject
    {
        public Application(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private OutlookHost Host(string member) => Proxy<OutlookHost>(member);

        public string Name => Proxy<IOfficeApplication>(nameof(Name)).Name;

        public string Version => Proxy<IOfficeApplication>(nameof(Version)).Version;

        public Explorer ActiveExplorer() => new Explorer(this, Host(nameof(ActiveExplorer)).Explorer);

        /// <summary>The mail window in front, or null when none is open.</summary>
        public Inspector ActiveInspector()
        {
            var inspector = Host(nameof(ActiveInspector)).ActiveInspector;
            return inspector == null ? null : new Inspector(this, inspector);
        }

        public event QuitEventHandler QuitEvent
        {
            add => Host(nameof(QuitEvent)).Quitting += value;
            remove => Host(nameof(QuitEvent)).Quitting -= value;
        }
    }
}
