/*
 * Describes a menu element with fixed attributes, optional dynamic ones and child controls. Each
 * callback delegate does two jobs. Its presence makes GetXml emit the matching handler name from
 * the configuration. The Get method of the same name then invokes it when XmlRibbonDictionary
 * routes that callback here. Fixed and dynamic forms of one property, such as label and getLabel,
 * can both be given, and both are written to the XML.
 */
using System;
using System.Collections.Generic;

using NetOffice.OfficeApi;


namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// No visibility interface is implemented, so XmlRibbonDictionary.HandleGetVisible rejects a
    /// menu with InvalidOperationException.
    /// </summary>
    public class XmlRibbonMenu :
        IXmlRibbonControl,
        IXmlRibbonPart,
        IXmlRibbonHasGetLabel,
        IXmlRibbonHasGetImage,
        IXmlRibbonContainer,
        IXmlRibbonHasGetShowImage,
        IXmlRibbonHasGetSupertip,
        IXmlRibbonHasGetEnabled
    {
        private readonly string id;
        private readonly string label;
        private readonly Func<XmlRibbonMenu, IRibbonControl, string> getLabel;
        private readonly string imageMso;
        private readonly bool? showLabel;
        /// <summary>
        /// Following RibbonX, itemSize applies to the menu's items and size to the menu itself;
        /// both go through RibbonXmlHelper.ButtonSizeToString.
        /// </summary>
        private readonly XmlRibbonButtonSize? itemSize;
        private readonly Func<XmlRibbonMenu, IRibbonControl, object> getImage;
        private readonly Func<XmlRibbonMenu, IRibbonControl, bool> getEnabled;
        private readonly string keyTip;
        private readonly Func<XmlRibbonMenu, IRibbonControl, string> getSupertip;
        private readonly bool? showImage;
        private readonly string supertip;
        private readonly string tag;
        private readonly IEnumerable<IXmlRibbonControl> controls;
        private readonly Func<XmlRibbonMenu, IRibbonControl, bool> getShowImage;
        private readonly XmlRibbonButtonSize? size;

        /// <summary>
        /// Only id and controls are required. Every other property defaults to null, and the
        /// booleans and sizes are nullable so that unset can be told apart from false or from a
        /// chosen size.
        /// </summary>
        public XmlRibbonMenu(
            string id,
            IEnumerable<IXmlRibbonControl> controls,
            string label = null,
            Func<XmlRibbonMenu, IRibbonControl, string> getLabel = null,
            string imageMso = null,
            Func<XmlRibbonMenu, IRibbonControl, object> getImage = null,
            Func<XmlRibbonMenu, IRibbonControl, bool> getShowImage = null,
            Func<XmlRibbonMenu, IRibbonControl, bool> getEnabled = null,
            XmlRibbonButtonSize? itemSize = null,
            XmlRibbonButtonSize? size = null,
            bool? showLabel = null,
            string keyTip = null,
            Func<XmlRibbonMenu, IRibbonControl, string> getSupertip = null,
            string supertip = null,
            bool? showImage = null,
            string tag = null)
        {
            this.id = id;
            this.label = label;
            this.getLabel = getLabel;
            this.imageMso = imageMso;
            this.getImage = getImage;
            this.showLabel = showLabel;
            this.itemSize = itemSize;
            this.getEnabled = getEnabled;
            this.keyTip = keyTip;
            this.getSupertip = getSupertip;
            this.showImage = showImage;
            this.supertip = supertip;
            this.tag = tag;
            this.controls = controls;
            this.getShowImage = getShowImage;
            this.size = size;
        }

        /// <summary>
        /// Attribute keys are the RibbonX names, which is why keytip is lowercase. The children are
        /// rendered with the same configuration as the menu.
        /// </summary>
        public string GetXml(IXmlRibbonConfiguration config) =>
            RibbonXmlHelper.Tag("menu", new Dictionary<string, string>
            {
                {"id", this.id},
                {"label", this.label},
                {"getLabel", this.getLabel != null ? config.GetLabelHandlerName : null},
                {"imageMso", this.imageMso},
                {"getImage", this.getImage != null ? config.GetImageHandlerName : null},
                {"showLabel", RibbonXmlHelper.BooleanToString(this.showLabel)},
                {"showImage", RibbonXmlHelper.BooleanToString(this.showImage)},
                {"itemSize", RibbonXmlHelper.ButtonSizeToString(this.itemSize)},
                {"size", RibbonXmlHelper.ButtonSizeToString(this.size)},
                {"getShowImage", this.getShowImage != null ? config.GetShowImageHandlerName : null},
                {"getEnabled", this.getEnabled != null ? config.GetEnabledHandlerName : null},
                {"getSupertip", this.getSupertip != null ? config.GetSupertipHandlerName : null},
                {"keytip", this.keyTip},
                {"tag", this.tag},
                {"supertip", this.supertip}
            }, RibbonXmlHelper.GetChildrenXml(this.controls, config));

        public string Id => this.id;

        /// <summary>
        /// Puts the items into the dictionary's control walk, so each item's callbacks resolve by
        /// that item's own Id.
        /// </summary>
        public IEnumerable<IXmlRibbonControl> Children => this.controls;

        /// <summary>
        /// Each Get method passes the menu itself to its delegate, so a delegate shared by several
        /// menus can tell them apart.
        /// </summary>
        public string GetLabel(IRibbonControl control) =>
            this.getLabel(this, control);

        public bool GetEnabled(IRibbonControl control) =>
            this.getEnabled(this, control);

        public object GetImage(IRibbonControl control) =>
            this.getImage(this, control);

        public string GetSupertip(IRibbonControl control) =>
            this.getSupertip(this, control);

        public bool GetShowImage(IRibbonControl control) =>
            this.getShowImage(this, control);
    }
}
