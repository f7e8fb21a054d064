/*
 * Describes a menu separator with an Id and an optional title. The title can be reassigned after
 * construction, and the next GetXml call uses the new value.
 */
using System.Collections.Generic;


namespace Elvera.AddIn.UI.View.Ribbon
{
    public class XmlRibbonMenuSeparator : IXmlRibbonControl, IXmlRibbonPart
    {
        public XmlRibbonMenuSeparator(string id, string title = null)
        {
            this.Id = id;
            this.Title = title;
        }

        public string GetXml(IXmlRibbonConfiguration config) =>
            RibbonXmlHelper.Tag("menuSeparator", new Dictionary<string, string>
            {
                {"id", this.Id},
                {"title", this.Title},
            });

        public string Id { get; }
        public string Title { get; set; }
    }
}
