/*
 * Declares a plain Ribbon button. The constructor forwards every option unchanged to
 * XmlRibbonButtonBase, and the overrides supply the XML element name and the attribute names that
 * the base uses for the click and toggle handlers.
 */
using System;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// <para>Represents a button that can trigger an action.</para>
    /// <para>https://docs.microsoft.com/en-us/previous-versions/office/developer/office-2010/aa942755.aspx</para>
    /// </summary>
    public class XmlRibbonButton : XmlRibbonButtonBase
    {
        /// <summary>
        /// Only id and onAction are required; the other options default to null, and from size
        /// onward they are passed to the base by name.
        /// </summary>
        public XmlRibbonButton(
            string id, 
            Action<XmlRibbonButtonBase, IRibbonControl> onAction,
            string label = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> getLabel = null,
            string imageMso = null, 
            Func<XmlRibbonButtonBase, IRibbonControl, object> getImage = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getEnabled = null,
            XmlRibbonButtonSize? size = null, 
            bool? showLabel = null, 
            string keyTip = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> getSupertip = null, 
            string supertip = null, 
            bool? showImage = null, 
            string tag = null, 
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getShowImage = null, 
            string screentip = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getVisible = null) 
            : 
            base(
                id, 
                onAction, 
                label, 
                getLabel, 
                imageMso, 
                getImage,
                getEnabled, 
                size: size, 
                showLabel: showLabel, 
                keyTip: keyTip, 
                getSupertip: getSupertip, 
                supertip: supertip, 
                showImage: showImage, 
                tag: tag, 
                getShowImage: getShowImage, 
                screentip: screentip, 
                getVisible: getVisible)
        {
        }

        /// <summary>
        /// Element name used for this control in the generated Ribbon XML.
        /// </summary>
        protected override string TagName => "button";

        /// <summary>
        /// A click is bound through the onAction attribute.
        /// </summary>
        protected override string OnActionAttrName => "onAction";
        /// <summary>
        /// A plain button has no toggle state, so this attribute name is empty.
        /// </summary>
        protected override string OnToggleActionAttrName => "";
    }
}
