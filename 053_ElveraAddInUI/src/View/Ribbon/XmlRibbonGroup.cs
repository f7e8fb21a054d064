/*
 * Describes a ribbon group and renders it as a group element with its child controls. The group is
 * either custom, with an id and label, or a built-in Office group referenced by idMso. Because it
 * is a container, XmlRibbonDictionary walks its controls, and GetVisible answers the visibility
 * callback through the supplied delegate.
 */
using System;
using System.Collections.Generic;

using NetOffice.OfficeApi;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonGroup : IXmlRibbonControl, IXmlRibbonPart, IXmlRibbonContainer, IXmlRibbonHasGetVisible
    {
        private readonly string id;
        private readonly IEnumerable<IXmlRibbonControl> controls;
        private readonly string label;
        private readonly Func<XmlRibbonGroup, IRibbonControl, bool> getVisible;
        private readonly string idMso;

        public XmlRibbonGroup(string id, string label, IEnumerable<IXmlRibbonControl> controls,
            Func<XmlRibbonGroup, IRibbonControl, bool> getVisible = null)
            : this(id, null, label, controls, getVisible)
        {
        }

        /// <summary>
        /// Built-in form: the label stays null and missing controls become an empty array, so
        /// Children and the child XML get a non-null list.
        /// </summary>
        public XmlRibbonGroup(string idMso, IEnumerable<IXmlRibbonControl> controls = null,
            Func<XmlRibbonGroup, IRibbonControl, bool> getVisible = null)
            : this(null, idMso, null, controls ?? new XmlRibbonLabelControl[0], getVisible)
        {
        }

        private XmlRibbonGroup(string id, string idMso, string label, IEnumerable<IXmlRibbonControl> controls,
            Func<XmlRibbonGroup, IRibbonControl, bool> getVisible = null)
        {
            this.idMso = idMso;
            this.id = id;
            this.controls = controls;
            this.label = label;
            this.getVisible = getVisible;
        }

        /// <summary>
        /// The getVisible attribute carries the configured handler name only when a delegate was
        /// supplied.
        /// </summary>
        public string GetXml(IXmlRibbonConfiguration config) =>
            RibbonXmlHelper.Tag("group", new Dictionary<string, string>
                {
                    {"id", this.id},
                    {"getVisible", this.getVisible != null ? config.GetVisibleHandlerName : null},
                    {"label", this.label},
                    {"idMso", this.idMso}
                },
                RibbonXmlHelper.GetChildrenXml(this.controls, config));

        /// <summary>
        /// Falls back to idMso so that a built-in group still has a key in the dictionary's control
        /// map.
        /// </summary>
        public string Id => this.id ?? this.idMso;
        public IEnumerable<IXmlRibbonControl> Children => this.controls;

        public bool GetVisible(IRibbonControl control) =>
            this.getVisible(this, control);
    }
}
