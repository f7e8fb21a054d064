/*
 * Specializes the shared button base into a toggleButton element whose click callback receives the
 * pressed state.
 */
using System;

using NetOffice.OfficeApi;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonToggleButton : XmlRibbonButtonBase
    {
        /// <summary>
        /// The toggle delegate is the one required callback. The label, image, state and layout
        /// options are forwarded to the base unchanged.
        /// </summary>
        public XmlRibbonToggleButton(
            string id,
            Action<XmlRibbonButtonBase, IRibbonControl, bool> onToggleAction,
            string label = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> getLabel = null,
            string imageMso = null,
            Func<XmlRibbonButtonBase, IRibbonControl, object> getImage = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getEnabled = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getVisible = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getPressed = null,
            XmlRibbonButtonSize? size = null,
            bool? showLabel = null,
            string keyTip = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> getSupertip = null,
            string supertip = null,
            bool? showImage = null,
            string tag = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getShowImage = null)
            : base(id, null, label, getLabel, imageMso, getImage, getEnabled, getPressed, size, showLabel, keyTip,
                getSupertip, supertip, showImage, tag, onToggleAction, getShowImage, null, getVisible)
        {
        }

        protected override string TagName => "toggleButton";
        protected override string OnActionAttrName => "";
        /// <summary>
        /// In RibbonX a toggleButton's onAction callback receives the pressed state. The toggle
        /// delegate is therefore published under the name onAction, while the plain action
        /// attribute name is left empty.
        /// </summary>
        protected override string OnToggleActionAttrName => "onAction";
    }
}
