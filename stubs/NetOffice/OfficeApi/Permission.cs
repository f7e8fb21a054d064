// Stand-in for Office's object model: Office's Permission (a document's rights management).
using NetOffice.StandIn;

namespace NetOffice.OfficeApi
{
    public class Permission : COMObject
    {
        public Permission(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        /// <summary>Whether rights management restricts the document.</summary>
        public bool Enabled => Proxy<WordDoc>(nameof(Enabled)).PermissionEnabled;
    }
}
