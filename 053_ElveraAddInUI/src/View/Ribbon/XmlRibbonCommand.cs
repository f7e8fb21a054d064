using System;
using System.Collections.Generic;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// Represents a command activated when the user interacts with a control through a keyboard shortcut.
    /// This control may appear in the UI as well. This can be used for overriding native Office keyboard
    /// shortcut when adding to commands: Ctrl+Q (quit) , or Alt+F4 (same as Ctrl+Q), with
    /// idMso="FileQuit" value. This class implements both command action and command toggle action, however
    /// these actions are not suitable for a command control without UI. Therefore, at least one of these
    /// actions should be specified.
    /// </summary>
    public class XmlRibbonCommand : IXmlRibbonCommandAction, IXmlRibbonCommandToggleAction, IXmlRibbonControl, IXmlRibbonPart
    {
        private readonly Func<XmlRibbonCommand, IRibbonControl, bool> onCommandAction;
        private readonly Func<XmlRibbonCommand, IRibbonControl, bool, bool> onCommandToggleAction;

        public string Id { get; private set; }

        public XmlRibbonCommand(
            string idMso,
            Func<XmlRibbonCommand, IRibbonControl, bool> onCommandAction = null,
            Func<XmlRibbonCommand, IRibbonControl, bool, bool> onCommandToggleAction = null)
        {
            // The id is a built-in Office control id and is written as idMso, not id.
            Id = idMso;
            this.onCommandAction = onCommandAction;
            this.onCommandToggleAction = onCommandToggleAction;
        }

        public string GetXml(IXmlRibbonConfiguration config)
        {
            return RibbonXmlHelper.Tag(
                "command",
                new Dictionary<string, string>
                {
                    { "idMso", Id },
                    { "onAction", onCommandAction != null ? config.OnCommandActionHandlerName : config.OnCommandToggleActionHandlerName }
                });
        }

        /// <summary>
        /// Returns null when the matching delegate is absent, so callers can tell "no handler"
        /// apart from a false result.
        /// </summary>
        public bool? OnCommandAction(IRibbonControl control) => onCommandAction?.Invoke(this, control);

        public bool? OnCommandToggleAction(IRibbonControl control, bool newState) => onCommandToggleAction?.Invoke(this, control, newState);
    }
}
