/*
 * Describes a ribbon tab and renders it as a tab element with its groups as children. The tab is
 * either custom, by id, or built-in, by idMso. A getLabel delegate makes the XML name the
 * configured label handler, and GetLabel invokes that delegate.
 */
using System;
using System.Collections.Generic;

using NetOffice.OfficeApi;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonTab : IXmlRibbonHasGetLabel, IXmlRibbonControl, IXmlRibbonPart, IXmlRibbonContainer
    {
        private readonly IEnumerable<XmlRibbonGroup> groups;
        private readonly string id;
        private readonly Func<XmlRibbonTab, IRibbonControl, string> getLabel;
        private readonly string keyTip;
        private readonly string label;
        private readonly string idMso;

        public XmlRibbonTab(string id,
            IEnumerable<XmlRibbonGroup> groups,
            string keyTip = null,
            string label = null,
            Func<XmlRibbonTab, IRibbonControl, string> getLabel = null)
            : this(id, null, groups, keyTip, label, getLabel)
        {
        }

        /// <summary>
        /// This overload takes groups first. Otherwise both overloads would share the same leading
        /// parameter types, a string then the groups, and could not be told apart.
        /// </summary>
        public XmlRibbonTab(
            IEnumerable<XmlRibbonGroup> groups,
            string idMso,
            string keyTip = null,
            string label = null,
            Func<XmlRibbonTab, IRibbonControl, string> getLabel = null)
            : this(null, idMso, groups, keyTip, label, getLabel)
        {
        }

        private XmlRibbonTab(
            string id,
            string idMso,
            IEnumerable<XmlRibbonGroup> groups,
            string keyTip = null,
            string label = null,
            Func<XmlRibbonTab, IRibbonControl, string> getLabel = null)
        {
            this.id = id;
            this.idMso = idMso;
            this.groups = groups;
            this.getLabel = getLabel;
            this.keyTip = keyTip;
            this.label = label;
        }

        public string GetXml(IXmlRibbonConfiguration config) =>
            RibbonXmlHelper.Tag("tab", new Dictionary<string, string>
                {
                    {"id", this.id},
                    {"getLabel", this.getLabel != null ? config.GetLabelHandlerName : null},
                    {"label", this.label},
                    {"keytip", this.keyTip},
                    {"idMso", this.idMso}
                },
                RibbonXmlHelper.GetChildrenXml(this.groups, config));


        public string GetLabel(IRibbonControl control) =>
            this.getLabel(this, control);

        /// <summary>
        /// Returns only id, so a tab built from idMso reports a null Id, unlike XmlRibbonGroup,
        /// which falls back to idMso.
        /// </summary>
        public string Id => this.id;

        /// <summary>
        /// The groups are exposed as controls through IEnumerable covariance, so the dictionary
        /// walks the groups and their controls.
        /// </summary>
        public IEnumerable<IXmlRibbonControl> Children => this.groups;
    }
}
