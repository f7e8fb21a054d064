using System.Xml;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// Represents an XML RibbonUI part
    /// Part means anything in XML, including root element
    /// You can return <see cref="XmlWriter.WriteWhitespace"/> in case part is rendered conditionally and is empty
    /// </summary>
    public interface IXmlRibbonPart
    {
        /// <summary>
        /// Represents an XML element
        /// Part means anything in XML, including root element
        /// You can return <see cref="XmlWriter.WriteWhitespace"/> in case part is rendered conditionally and is empty
        /// </summary>
        string GetXml(IXmlRibbonConfiguration config);
    }
}
