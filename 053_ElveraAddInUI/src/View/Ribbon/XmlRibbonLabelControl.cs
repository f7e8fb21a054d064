/*
 * Describes a label control whose text is either fixed in the XML or supplied at run time. With a
 * getLabel delegate, the element names the configured label handler, and GetLabel answers that
 * callback.
 */
using System;
using System.Collections.Generic;

using NetOffice.OfficeApi;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonLabelControl : IXmlRibbonControl, IXmlRibbonPart, IXmlRibbonHasGetLabel
    {
        private readonly string id;
        private readonly string label;
        private readonly Func<XmlRibbonLabelControl, IRibbonControl, string> getLabel;

        public XmlRibbonLabelControl(string id, string label = null,
            Func<XmlRibbonLabelControl, IRibbonControl, string> getLabel = null)
        {
            this.id = id;
            this.label = label;
            this.getLabel = getLabel;
        }

        public string GetXml(IXmlRibbonConfiguration config) =>
            RibbonXmlHelper.Tag("labelControl", new Dictionary<string, string>
            {
                {"id", this.id},
                {"label", this.label},
                {"getLabel", this.getLabel != null ? config.GetLabelHandlerName : null}
            });

        public string Id => this.id;

        /// <summary>
        /// Passes this control as the first argument, so one delegate can serve several label
        /// controls.
        /// </summary>
        public string GetLabel(IRibbonControl control) =>
            this.getLabel(this, control);
    }
}
