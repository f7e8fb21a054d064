// Stand-in for Office's object model: a ribbon control Office hands to the add-in's callbacks.
namespace NetOffice.StandIn
{
    /// <summary>
    /// A control of the add-in's ribbon XML (hand it over as <c>new NetOffice.OfficeApi.IRibbonControl(null, control)</c>).
    /// </summary>
    public sealed class RibbonControl
    {
        /// <param name="id">The control's id in the ribbon XML.</param>
        /// <param name="context">The window whose ribbon it is: a <see cref="WordWin"/>, an
        /// <see cref="OutlookExplorer"/> or an <see cref="OutlookInspector"/>.</param>
        /// <param name="tag">The control's tag in the ribbon XML.</param>
        public RibbonControl(string id, object context, string tag = null)
        {
            Id = id;
            Context = context;
            Tag = tag;
        }

        public string Id { get; }

        public object Context { get; }

        public string Tag { get; }
    }
}
