using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Elvera.AddIn.UI.View.Ribbon;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// The names of the ribbon callbacks that Office calls on the add-in object of type
    /// <typeparamref name="T"/> (Connect): the ribbon XML names them in its onAction, getLabel, ...
    /// attributes, and every control is served by the same handlers, which look the control up by id.
    /// </summary>
    public class XmlRibbonConfiguration<T> : IXmlRibbonConfiguration
    {
        public XmlRibbonConfiguration()
            : this(null)
        {
        }

        private XmlRibbonConfiguration(string onLoadHandlerName)
        {
            OnLoadHandlerName = onLoadHandlerName;
        }

        public string OnLoadHandlerName { get; }
        public string OnActionHandlerName => "RibbonOnActionHandler";
        public string OnToggleActionHandlerName => "RibbonOnToggleActionHandler";
        public string OnCommandActionHandlerName => "RibbonOnCommandActionHandler";
        public string OnCommandToggleActionHandlerName => "RibbonOnCommandToggleActionHandler";
        public string GetLabelHandlerName => "RibbonGetLabelHandler";
        public string GetImageHandlerName => "RibbonGetImageHandler";
        public string GetEnabledHandlerName => "RibbonGetEnabledHandler";
        public string GetPressedHandlerName => "RibbonGetPressedHandler";
        public string GetVisibleHandlerName => "RibbonGetVisibleHandler";
        public string GetSupertipHandlerName => "RibbonGetSupertipHandler";
        public string GetShowImageHandlerName => "RibbonGetShowImageHandler";

        /// <summary>
        /// The same configuration with the onLoad callback of one ribbon: the method of
        /// <typeparamref name="T"/> that the expression makes a delegate of.
        /// </summary>
        public IXmlRibbonConfiguration WithOnLoadHandler(Expression<Func<T, Action<IRibbonUI>>> onLoad)
        {
            var method = Flatten(onLoad.Body)
                .OfType<ConstantExpression>()
                .Select(c => c.Value)
                .OfType<MethodInfo>()
                .First(m => m.DeclaringType == typeof(T));
            return new XmlRibbonConfiguration<T>(method.Name);
        }

        private static System.Collections.Generic.IEnumerable<Expression> Flatten(Expression e)
        {
            yield return e;
            var children = e is UnaryExpression u ? new[] { u.Operand }
                : e is MethodCallExpression call ? new[] { call.Object }.Concat(call.Arguments)
                : Enumerable.Empty<Expression>();
            foreach (var child in children.Where(c => c != null).SelectMany(Flatten))
            {
                yield return child;
            }
        }
    }
}
