using System;
using System.Collections.Generic;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// <para>What a button and a toggle button share: the attributes and callbacks of the element,
    /// with the element's name and the name of its action attribute left to the subclass.</para>
    /// </summary>
    public abstract class XmlRibbonButtonBase :
        IXmlRibbonControl,
        IXmlRibbonPart,
        IXmlRibbonHasOnAction,
        IXmlRibbonHasOnToggleAction,
        IXmlRibbonHasGetLabel,
        IXmlRibbonHasGetImage,
        IXmlRibbonHasGetEnabled,
        IXmlRibbonHasGetPressed,
        IXmlRibbonHasGetSupertip,
        IXmlRibbonHasGetShowImage,
        IXmlRibbonHasGetVisible
    {
        private readonly string id;
        private readonly Action<XmlRibbonButtonBase, IRibbonControl> onAction;
        private readonly string label;
        private readonly Func<XmlRibbonButtonBase, IRibbonControl, string> getLabel;
        private readonly string imageMso;
        private readonly Func<XmlRibbonButtonBase, IRibbonControl, object> getImage;
        private readonly Func<XmlRibbonButtonBase, IRibbonControl, bool> getEnabled;
        private readonly Func<XmlRibbonButtonBase, IRibbonControl, bool> getPressed;
        private readonly XmlRibbonButtonSize? size;
        private readonly bool? showLabel;
        private readonly string keyTip;
        private readonly Func<XmlRibbonButtonBase, IRibbonControl, string> getSupertip;
        private readonly string supertip;
        private readonly bool? showImage;
        private readonly string tag;
        private readonly Action<XmlRibbonButtonBase, IRibbonControl, bool> onToggleAction;
        private readonly Func<XmlRibbonButtonBase, IRibbonControl, bool> getShowImage;
        private readonly string screentip;
        private readonly Func<XmlRibbonButtonBase, IRibbonControl, bool> getVisible;

        protected XmlRibbonButtonBase(
            string id,
            Action<XmlRibbonButtonBase, IRibbonControl> onAction,
            string label = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> getLabel = null,
            string imageMso = null,
            Func<XmlRibbonButtonBase, IRibbonControl, object> getImage = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getEnabled = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getPressed = null,
            XmlRibbonButtonSize? size = null,
            bool? showLabel = null,
            string keyTip = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> getSupertip = null,
            string supertip = null,
            bool? showImage = null,
            string tag = null,
            Action<XmlRibbonButtonBase, IRibbonControl, bool> onToggleAction = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getShowImage = null,
            string screentip = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> getVisible = null)
        {
            this.id = id;
            this.onAction = onAction;
            this.label = label;
            this.getLabel = getLabel;
            this.imageMso = imageMso;
            this.getImage = getImage;
            this.getEnabled = getEnabled;
            this.getPressed = getPressed;
            this.size = size;
            this.showLabel = showLabel;
            this.keyTip = keyTip;
            this.getSupertip = getSupertip;
            this.supertip = supertip;
            this.showImage = showImage;
            this.tag = tag;
            this.onToggleAction = onToggleAction;
            this.getShowImage = getShowImage;
            this.screentip = screentip;
            this.getVisible = getVisible;
        }

        protected abstract string TagName { get; }

        protected abstract string OnActionAttrName { get; }

        protected abstract string OnToggleActionAttrName { get; }

        public string Id => this.id;

        public string GetXml(IXmlRibbonConfiguration config)
        {
            var attributes = new Dictionary<string, string>
            {
                {"id", this.id},
                {"label", this.label},
                {"getLabel", this.getLabel != null ? config.GetLabelHandlerName : null},
                {"imageMso", this.imageMso},
                {"getImage", this.getImage != null ? config.GetImageHandlerName : null},
                {"getEnabled", this.getEnabled != null ? config.GetEnabledHandlerName : null},
                {"getPressed", this.getPressed != null ? config.GetPressedHandlerName : null},
                {"getVisible", this.getVisible != null ? config.GetVisibleHandlerName : null},
                {"size", RibbonXmlHelper.ButtonSizeToString(this.size)},
                {"showLabel", RibbonXmlHelper.BooleanToString(this.showLabel)},
                {"showImage", RibbonXmlHelper.BooleanToString(this.showImage)},
                {"getShowImage", this.getShowImage != null ? config.GetShowImageHandlerName : null},
                {"keytip", this.keyTip},
                {"getSupertip", this.getSupertip != null ? config.GetSupertipHandlerName : null},
                {"supertip", this.supertip},
                {"screentip", this.screentip},
                {"tag", this.tag}
            };

            if (this.onAction != null && this.OnActionAttrName.Length > 0)
            {
                attributes[this.OnActionAttrName] = config.OnActionHandlerName;
            }

            if (this.onToggleAction != null && this.OnToggleActionAttrName.Length > 0)
            {
                attributes[this.OnToggleActionAttrName] = config.OnToggleActionHandlerName;
            }

            return RibbonXmlHelper.Tag(this.TagName, attributes);
        }

        public void OnAction(IRibbonControl control) => this.onAction(this, control);

        public void OnToggleAction(IRibbonControl control, bool newState) => this.onToggleAction(this, control, newState);

        public string GetLabel(IRibbonControl control) => this.getLabel(this, control);

        public object GetImage(IRibbonControl control) => this.getImage(this, control);

        public bool GetEnabled(IRibbonControl control) => this.getEnabled(this, control);

        public bool GetPressed(IRibbonControl control) => this.getPressed(this, control);

        public string GetSupertip(IRibbonControl control) => this.getSupertip(this, control);

        public bool GetShowImage(IRibbonControl control) => this.getShowImage(this, control);

        public bool GetVisible(IRibbonControl control) => this.getVisible(this, control);
    }
}
