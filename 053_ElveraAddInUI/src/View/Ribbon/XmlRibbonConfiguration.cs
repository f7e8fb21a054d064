using System;
using System.Linq.Expressions;
using System.Reflection;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// The callback names of the ribbon XML for an add-in of type <typeparamref name="T"/>: its public
    /// Ribbon*Handler methods, which Office calls by name, and the onLoad handler that each ribbon
    /// names through <see cref="WithOnLoadHandler"/>.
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
        public string GetShowImageHandlerName => "RibbonGetShowImageHandler";
        public string GetEnabledHandlerName => "RibbonGetEnabledHandler";
        public string GetPressedHandlerName => "RibbonGetPressedHandler";
        public string GetVisibleHandlerName => "RibbonGetVisibleHandler";
        public string GetSupertipHandlerName => "RibbonGetSupertipHandler";

        /// <summary>
        /// The same configuration whose onLoad handler is the method that the expression makes a
        /// delegate of (x => x.Method, compiled as a CreateDelegate call on the method's MethodInfo).
        /// </summary>
        public IXmlRibbonConfiguration WithOnLoadHandler(Expression<Func<T, Action<IRibbonUI>>> onLoad) =>
            new XmlRibbonConfiguration<T>(FindMethod(onLoad.Body)?.Name);

        private static MethodInfo FindMethod(Expression expression)
        {
            switch (expression)
            {
                case UnaryExpression unary:
                    return FindMethod(unary.Operand);
                case MethodCallExpression call:
                    if (call.Object is ConstantExpression constant && constant.Value is MethodInfo method)
                    {
                        return method;
                    }

                    return call.Method.Name == "CreateDelegate" ? null : call.Method;
                case ConstantExpression { Value: MethodInfo constantMethod }:
                    return constantMethod;
                default:
                    return null;
            }
        }
    }
}
