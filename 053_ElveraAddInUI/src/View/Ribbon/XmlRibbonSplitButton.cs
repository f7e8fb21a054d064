/*
 * Builds a split button from a generated toggle button and a generated menu, so callers supply
 * only delegates and menu items. GetXml emits the split button's own attributes, then the button
 * and menu as its two children. Children exposes the same pair, so XmlRibbonDictionary indexes
 * both under their generated Ids and routes their callbacks to them.
 */
using System;
using System.Collections.Generic;

using NetOffice.OfficeApi;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonSplitButton :
        IXmlRibbonControl,
        IXmlRibbonPart,
        IXmlRibbonContainer,
        IXmlRibbonHasGetVisible,
        IXmlRibbonHasGetEnabled,
        IXmlRibbonHasGetLabel,
        IXmlRibbonHasGetSupertip
    {
        private readonly string id;
        private readonly bool showLabel;
        private readonly Func<XmlRibbonSplitButton, IRibbonControl, bool> getVisible;
        private readonly Func<XmlRibbonSplitButton, IRibbonControl, bool> getEnabled;
        private readonly XmlRibbonButtonSize? size;
        private readonly XmlRibbonButtonBase button;
        private readonly XmlRibbonMenu menu;

        /// <summary>
        /// Three Ids are drawn from the generator in this order: toggle button, menu, then the
        /// split button itself. Reordering these calls changes which Id each part gets.
        /// </summary>
        public XmlRibbonSplitButton(
            XmlRibbonIdGenerator id,
            IEnumerable<IXmlRibbonControl> menuControls,
            string keyTip = null,
            XmlRibbonButtonSize? size = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> buttonGetLabel = null,
            Func<XmlRibbonButtonBase, IRibbonControl, object> buttonGetImage = null,
            Func<XmlRibbonButtonBase, IRibbonControl, string> buttonGetSupertip = null,
            Func<XmlRibbonButtonBase, IRibbonControl, bool> buttonGetPressed = null,
            Action<XmlRibbonButtonBase, IRibbonControl, bool> buttonOnToggleAction = null,
            XmlRibbonButtonSize? menuItemSize = null,
            string menuLabel = null,
            Func<XmlRibbonSplitButton, IRibbonControl, bool> getEnabled = null,
            Func<XmlRibbonSplitButton, IRibbonControl, bool> getVisible = null
        )
        {
            // The button shows an image or a label only when the matching delegate is given. The
            // keyTip goes to the button, not to the split button.
            this.button = new XmlRibbonToggleButton(
                id.NextId(),
                buttonOnToggleAction,
                getLabel: buttonGetLabel,
                getImage: buttonGetImage,
                getPressed: buttonGetPressed,
                keyTip: keyTip,
                getSupertip: buttonGetSupertip,
                showImage: buttonGetImage != null,
                showLabel: buttonGetLabel != null
            );

            // The menu gets only its items, label and item size; its own callback delegates stay
            // null.
            this.menu = new XmlRibbonMenu(
                id.NextId(),
                menuControls,
                menuLabel,
                itemSize: menuItemSize
            );

            this.id = id.NextId();
            this.size = size;
            this.getVisible = getVisible;
            this.getEnabled = getEnabled;
            // The split button's showLabel is always true, whatever the caller passes.
            this.showLabel = true;
        }

        public string GetXml(IXmlRibbonConfiguration config) =>
            RibbonXmlHelper.Tag("splitButton", new Dictionary<string, string>
                {
                    {"id", this.id},
                    {"getVisible", this.getVisible != null ? config.GetVisibleHandlerName : null},
                    {"getEnabled", this.getEnabled != null ? config.GetEnabledHandlerName : null},
                    {"size", RibbonXmlHelper.ButtonSizeToString(this.size)},
                    {"showLabel", RibbonXmlHelper.BooleanToString(this.showLabel)}
                },
                RibbonXmlHelper.GetChildrenXml(new IXmlRibbonControl[] {this.button, this.menu}, config));

        public string Id => this.id;

        /// <summary>
        /// A new array is built on each call, but it holds the same two instances each time.
        /// </summary>
        public IEnumerable<IXmlRibbonControl> Children => new IXmlRibbonControl[] {this.button, this.menu};

        public bool GetVisible(IRibbonControl control) =>
            this.getVisible(this, control);

        public bool GetEnabled(IRibbonControl control) =>
            this.getEnabled(this, control);

        /// <summary>
        /// Label and supertip requests for the split button itself return empty strings; the inner
        /// button has its own label and supertip delegates.
        /// </summary>
        public string GetLabel(IRibbonControl control) => string.Empty;

        public string GetSupertip(IRibbonControl control) => string.Empty;
    }
}
