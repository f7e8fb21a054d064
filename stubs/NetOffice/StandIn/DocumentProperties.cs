// Stand-in for Office's object model: a document's custom properties, as the late-bound
// collection Office hands out (read by name through reflection: Count, Item(i), Name, Value).
namespace NetOffice.StandIn
{
    public sealed class DocumentProperties
    {
        private readonly WordDoc doc;

        internal DocumentProperties(WordDoc doc)
        {
            this.doc = doc;
        }

        public int Count => doc.Properties.Count;

        /// <summary>The property at a 1-based index.</summary>
        public DocumentProperty this[int index] => new DocumentProperty(doc.Properties[index - 1].Key, doc.Properties[index - 1].Value);
    }

    public sealed class DocumentProperty
    {
        internal DocumentProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
