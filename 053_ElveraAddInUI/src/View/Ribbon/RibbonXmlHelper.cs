using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// Writes the elements of the ribbon XML: a tag with its set attributes (null ones are left out)
    /// and its children, and the attribute values of the ribbon schema.
    /// </summary>
    public static class RibbonXmlHelper
    {
        public static string Tag(string name, string content) =>
            Tag(name, new Dictionary<string, string>(), content);

        public static string Tag(string name, IDictionary<string, string> attributes, string content = null)
        {
            var attrs = string.Concat(attributes
                .Where(x => x.Value != null)
                .Select(x => " " + x.Key + "=\"" + SecurityElement.Escape(x.Value) + "\""));

            return string.IsNullOrEmpty(content)
                ? "<" + name + attrs + " />"
                : "<" + name + attrs + ">" + content + "</" + name + ">";
        }

        public static string GetChildrenXml<T>(IEnumerable<T> children, IXmlRibbonConfiguration config) =>
            string.Concat(children.OfType<IXmlRibbonPart>().Select(x => x.GetXml(config)));

        public static string BooleanToString(bool? value) =>
            value.HasValue ? (value.Value ? "true" : "false") : null;

        public static string ButtonSizeToString(XmlRibbonButtonSize? size) =>
            size.HasValue ? (size.Value == XmlRibbonButtonSize.Large ? "large" : "normal") : null;
    }
}
