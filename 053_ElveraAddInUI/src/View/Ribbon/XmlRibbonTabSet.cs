/*
 * Describes a tabSet element, referenced by idMso, that wraps a list of tabs. It is a container
 * but not a control, so it has no Id and is never a map entry itself; its tabs are reached through
 * Children.
 */
using System.Collections.Generic;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonTabSet : IXmlRibbonPart, IXmlRibbonContainer
    {
        private readonly IEnumerable<XmlRibbonTab> tabs;
        private readonly string idMso;

        public XmlRibbonTabSet(string idMso, IEnumerable<XmlRibbonTab> tabs)
        {
            this.idMso = idMso;
            this.tabs = tabs;
        }

        public string GetXml(IXmlRibbonConfiguration config) =>
            RibbonXmlHelper.Tag("tabSet", new Dictionary<string, string>
                {
                    {"idMso", this.idMso}
                },
                RibbonXmlHelper.GetChildrenXml(this.tabs, config));

        public IEnumerable<IXmlRibbonControl> Children => this.tabs;
    }
}
