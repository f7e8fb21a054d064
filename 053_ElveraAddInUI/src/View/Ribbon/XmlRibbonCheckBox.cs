/*
 * Describes a Ribbon check box and renders it as a checkBox element. GetXml writes static values
 * directly, and for each callback that was supplied it writes the matching handler name from the
 * configuration; an omitted callback gets a null attribute value. When Office later calls those
 * handlers, the public methods pass this instance and the control to the stored delegates.
 */
using System;
using System.Collections.Generic;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// <para>Represents a control that can be either checked or unchecked.</para>
    /// <para>https://docs.microsoft.com/en-us/previous-versions/office/developer/office-2010/aa994469.aspx</para>
    /// </summary>
    public class XmlRibbonCheckBox : IXmlRibbonControl, IXmlRibbonPart, IXmlRibbonHasGetLabel, IXmlRibbonHasGetEnabled, IXmlRibbonHasGetPressed, IXmlRibbonHasGetSupertip, IXmlRibbonHasOnToggleAction
    {
        /// <summary>
        /// Value of both the id attribute and the Id property.
        /// </summary>
        private readonly string id;
        private readonly string label;
        private readonly Func<XmlRibbonCheckBox, IRibbonControl, string> getLabel;
        /// <summary>
        /// Receives the new checked state; it is wired through the checkBox's onAction attribute,
        /// which for a check box carries the pressed state.
        /// </summary>
        private readonly Action<XmlRibbonCheckBox, IRibbonControl, bool> onToggleAction;
        private readonly Func<XmlRibbonCheckBox, IRibbonControl, bool> getEnabled;
        private readonly string keyTip;
        private readonly Func<XmlRibbonCheckBox, IRibbonControl, string> getSupertip;
        private readonly Func<XmlRibbonCheckBox, IRibbonControl, bool> getPressed;
        private readonly string supertip;
        private readonly string screentip;
        private readonly string tag;

        /// <summary>
        /// Only id is required; every callback is optional and is stored as given, including null.
        /// </summary>
        public XmlRibbonCheckBox(
            string id, 
            string label = null,
            Func<XmlRibbonCheckBox, IRibbonControl, string> getLabel = null,
            Func<XmlRibbonCheckBox, IRibbonControl, bool> getEnabled = null,
            Func<XmlRibbonCheckBox, IRibbonControl, bool> getPressed = null, 
            string keyTip = null,
            Func<XmlRibbonCheckBox, IRibbonControl, string> getSupertip = null, 
            string supertip = null,
            string tag = null,
            Action<XmlRibbonCheckBox, IRibbonControl, bool> onToggleAction = null, 
            string screentip = null)
        {
            this.id = id;
            this.label = label;
            this.getLabel = getLabel;
            this.onToggleAction = onToggleAction;
            this.getEnabled = getEnabled;
            this.keyTip = keyTip;
            this.getSupertip = getSupertip;
            this.getPressed = getPressed;
            this.supertip = supertip;
            this.tag = tag;
            this.screentip = screentip;
        }

        public string GetXml(IXmlRibbonConfiguration config)
        {
            // A handler name is written only when its delegate is not null, so Office calls back
            // only for callbacks this instance can answer.
            return RibbonXmlHelper.Tag("checkBox", new Dictionary<string, string>
            {
                { "id", id },
                { "label", label },
                { "getLabel", getLabel != null ? config.GetLabelHandlerName : null },
                { "onAction", onToggleAction != null ? config.OnToggleActionHandlerName : null },
                { "getEnabled", getEnabled != null ? config.GetEnabledHandlerName : null },
                { "getPressed", getPressed != null ? config.GetPressedHandlerName : null },
                { "getSupertip", getSupertip != null ? config.GetSupertipHandlerName : null },
                { "keytip", keyTip },
                { "tag", tag },
                { "supertip", supertip },
                { "screentip", screentip }
            });
        }

        public string Id => id;

        /// <summary>
        /// These methods are reached through the handler names GetXml wrote, and it writes a name
        /// only when the matching delegate is not null.
        /// </summary>
        public string GetLabel(IRibbonControl control) => getLabel(this, control);

        public void OnToggleAction(IRibbonControl control, bool newState) => onToggleAction(this, control, newState);

        /// <summary>
        /// The result decides whether the box is shown as checked.
        /// </summary>
        public bool GetPressed(IRibbonControl control) => getPressed(this, control);

        public string GetSupertip(IRibbonControl control) => getSupertip(this, control);
        
        public bool GetEnabled(IRibbonControl control) => getEnabled(this, control);
    }
}
