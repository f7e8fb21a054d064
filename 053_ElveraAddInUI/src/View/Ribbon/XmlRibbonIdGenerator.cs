namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// Gives each generated ribbon control its own id: the prefix and a running number.
    /// </summary>
    public class XmlRibbonIdGenerator
    {
        private readonly string prefix;
        private int next;

        public XmlRibbonIdGenerator(string prefix)
        {
            this.prefix = prefix;
        }

        public string NextId() => prefix + next++;
    }
}
