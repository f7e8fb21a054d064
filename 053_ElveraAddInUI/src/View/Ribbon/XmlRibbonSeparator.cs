/*
 * Holds a ribbon separator's id and renders it, through RibbonXmlHelper.Tag, as a separator tag
 * whose only attribute is that id.
 */
namespace Elvera.AddIn.UI.View.Ribbon
{
    using System.Collections.Generic;

    public class XmlRibbonSeparator : IXmlRibbonControl, IXmlRibbonPart
    {
        private readonly string id;

        public XmlRibbonSeparator(string id)
        {
            this.id = id;
        }

        public string GetXml(IXmlRibbonConfiguration configuration)
            => RibbonXmlHelper.Tag("separator", new Dictionary<string, string> { { "id", this.id } });

        /// <summary>
        /// Returns the id given to the constructor.
        /// </summary>
        public string Id
            => this.id;
    }
}
