using System.Collections.Generic;
using System.Linq;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// <para>Represents a whole custom Ribbon UI.</para>
    /// <para>https://docs.microsoft.com/en-us/previous-versions/office/developer/office-2010/aa942861.aspx</para>
    /// </summary>
    public class XmlRibbon : IXmlRibbonPart, IXmlRibbonContainer
    {
        private readonly IEnumerable<XmlRibbonCommand> commands;
        private readonly IEnumerable<XmlRibbonTabSet> contextualTabs;
        private readonly IEnumerable<XmlRibbonTab> tabs;

        /// <summary>
        /// Contextual tab sets contribute only their tabs, not themselves. Order is tabs, then
        /// commands, then contextual tabs.
        /// </summary>
        public IEnumerable<IXmlRibbonControl> Children => tabs.Concat<IXmlRibbonControl>(commands).Concat(contextualTabs.SelectMany(x => x.Children));

        public XmlRibbon(
            IEnumerable<XmlRibbonTab> tabs,
            IEnumerable<XmlRibbonCommand> commands = null,
            IEnumerable<XmlRibbonTabSet> contextualTabs = null)
        {
            this.tabs = tabs;
            // Missing commands and contextual tabs become empty arrays so Any and Concat work.
            // Tabs gets no default, so a null tabs argument throws when Children or GetXml
            // enumerates it.
            this.commands = commands ?? new XmlRibbonCommand[0];
            this.contextualTabs = contextualTabs ?? new XmlRibbonTabSet[0];
        }

        public string GetXml(IXmlRibbonConfiguration config)
        {
            // The customUI schema expects commands before ribbon, and tabs before contextualTabs.
            // An empty collection omits its wrapper element entirely.
            return @"<?xml version=""1.0"" encoding=""UTF-8""?>" +
                RibbonXmlHelper.Tag("customUI",
                    new Dictionary<string, string>
                    {
                        { "xmlns", "http://schemas.microsoft.com/office/2006/01/customui" },
                        { "onLoad", config.OnLoadHandlerName }

                        // Handler for onLoad event parameter is a RibbonControl, which is the whole Ribbon for onLoad event.
                        // However, RibbonControl has Value and Text parameters that are null, which makes it impossible to call
                        // InvalidateControl method for the whole Ribbon control.
                    },
                    (!commands.Any() ? string.Empty :
                        RibbonXmlHelper.Tag("commands",
                            RibbonXmlHelper.GetChildrenXml(commands, config)
                        )) +
                    RibbonXmlHelper.Tag("ribbon", 
                        (!tabs.Any() ? string.Empty :
                            RibbonXmlHelper.Tag("tabs",
                                RibbonXmlHelper.GetChildrenXml(tabs, config)
                            )) +
                        (!contextualTabs.Any() ? string.Empty :
                            RibbonXmlHelper.Tag("contextualTabs",
                                RibbonXmlHelper.GetChildrenXml(contextualTabs, config)
                            )))
                    );
        }
    }
}
