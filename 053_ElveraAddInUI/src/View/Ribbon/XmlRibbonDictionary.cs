/*
 * Indexes the controls of a set of ribbons by Id and routes Office ribbon callbacks to them. The
 * constructor flattens every ribbon's control tree into an immutable F# map once. Each public
 * Handle method then looks up the calling control's Id and casts it to the interface for that
 * callback. It then forwards the call with the original IRibbonControl. GetXml returns one
 * ribbon's markup, chosen by ribbon type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.FSharp.Collections;

using NetOffice.OfficeApi;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonDictionary
    {
        /// <summary>
        /// Kept by reference and read again on each GetXml call, whereas the control map is fixed
        /// once built.
        /// </summary>
        private readonly Dictionary<XmlRibbonType, XmlRibbon> ribbonDictionary;
        private readonly IDictionary<string, IXmlRibbonControl> controlMap;

        public XmlRibbonDictionary(Dictionary<XmlRibbonType, XmlRibbon> ribbonDictionary)
        {
            this.ribbonDictionary = ribbonDictionary;

            // Building the map runs the lazy walk once, so controls added to a ribbon later are
            // not found by lookups. The XmlRibbon roots are not entries themselves, only their
            // descendants. If an Id appears more than once, only one control stays reachable under
            // it.
            this.controlMap = new FSharpMap<string, IXmlRibbonControl>(
                WalkControlTree(ribbonDictionary.SelectMany(x => x.Value.Children))
                    .Select(x => Tuple.Create(x.Id, x)));
        }

        /// <summary>
        /// Pre-order walk: each control is yielded before its descendants, and the walk descends
        /// only through IXmlRibbonContainer.Children. For a group holding a split button, the order
        /// is group, split button, its toggle button, its menu, then the menu's items.
        /// </summary>
        private static IEnumerable<IXmlRibbonControl> WalkControlTree(IEnumerable<IXmlRibbonControl> cs) =>
            cs
                .SelectMany(x =>
                    !(x is IXmlRibbonContainer container)
                        ? new[] {x}.AsEnumerable()
                        : new[] {x}.Concat(WalkControlTree(container.Children)));

        /// <summary>
        /// An unregistered ribbon type yields an empty string rather than an exception.
        /// </summary>
        public string GetXml(XmlRibbonType ribbonType, IXmlRibbonConfiguration config) =>
            this.ribbonDictionary.ContainsKey(ribbonType)
                ? this.ribbonDictionary[ribbonType].GetXml(config)
                : string.Empty;

        private IXmlRibbonControl GetControlSafe(IRibbonControl ribbonControl)
        {
            var id = ribbonControl.Id;

            // An Id that is not in the map makes the F# map indexer throw KeyNotFoundException,
            // and nothing here catches it.
            return this.controlMap[id];
        }

        private TResult HandleProperty<TResult, THandler>(
            IRibbonControl ribbonControl,
            Func<THandler, TResult> propertyFunction)
            where THandler : class
        {
            // The as-cast gives null when the control lacks THandler, so a wrong control type
            // surfaces as the exception below rather than as a cast failure. Example:
            // HandleGetVisible on an XmlRibbonMenu throws, because the menu does not implement
            // IXmlRibbonHasGetVisible.
            var control = this.GetControlSafe(ribbonControl) as THandler;

            if (control == null)
            {
                throw new InvalidOperationException("this IXmlRibbonControl is not " + typeof(THandler).Name);
            }

            return propertyFunction(control);
        }

        /// <summary>
        /// Adapts void callbacks to the value-returning overload by returning null, so the lookup
        /// and the type check live in one place.
        /// </summary>
        private void HandleProperty<THandler>(
            IRibbonControl ribbonControl,
            Action<THandler> propertyAction)
            where THandler : class =>
            this.HandleProperty<object, THandler>(
                ribbonControl,
                x =>
                {
                    propertyAction(x);

                    return null;
                });

        public string HandleGetLabel(IRibbonControl ribbonControl) =>
            this.HandleProperty<string, IXmlRibbonHasGetLabel>(
                ribbonControl,
                x => x.GetLabel(ribbonControl));

        public bool HandleGetVisible(IRibbonControl ribbonControl) =>
            this.HandleProperty<bool, IXmlRibbonHasGetVisible>(
                ribbonControl,
                x => x.GetVisible(ribbonControl));

        public void HandleOnAction(IRibbonControl ribbonControl) =>
            this.HandleProperty<IXmlRibbonHasOnAction>(
                ribbonControl,
                x => x.OnAction(ribbonControl));

        public object HandleGetImage(IRibbonControl ribbonControl) =>
            this.HandleProperty<object, IXmlRibbonHasGetImage>(
                ribbonControl,
                x => x.GetImage(ribbonControl));

        public string HandleGetSupertip(IRibbonControl ribbonControl) =>
            this.HandleProperty<string, IXmlRibbonHasGetSupertip>(
                ribbonControl,
                x => x.GetSupertip(ribbonControl));

        public bool HandleGetEnabled(IRibbonControl ribbonControl) =>
            this.HandleProperty<bool, IXmlRibbonHasGetEnabled>(
                ribbonControl,
                x => x.GetEnabled(ribbonControl));

        public bool HandleGetPressed(IRibbonControl ribbonControl) =>
            this.HandleProperty<bool, IXmlRibbonHasGetPressed>(
                ribbonControl,
                x => x.GetPressed(ribbonControl));

        public void HandleOnToggleAction(IRibbonControl ribbonControl, bool b) =>
            this.HandleProperty<IXmlRibbonHasOnToggleAction>(
                ribbonControl,
                x => x.OnToggleAction(ribbonControl, b));

        public bool? HandleOnCommandAction(IRibbonControl ribbonControl) =>
            this.HandleProperty<bool?, IXmlRibbonCommandAction>(
                ribbonControl,
                x => x.OnCommandAction(ribbonControl));

        public bool? HandleOnCommandToggleAction(IRibbonControl ribbonControl, bool newState) =>
            this.HandleProperty<bool?, IXmlRibbonCommandToggleAction>(
                ribbonControl,
                x => x.OnCommandToggleAction(ribbonControl, newState));

        public bool HandleGetShowImage(IRibbonControl ribbonControl) =>
            this.HandleProperty<bool, IXmlRibbonHasGetShowImage>(
                ribbonControl,
                x => x.GetShowImage(ribbonControl));
    }
}
