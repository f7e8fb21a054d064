namespace Elvera.AddIn.Model.DocumentStorage
{
    /// <summary>One custom document property, read by DocumentPropertiesWrapper: its name and value.</summary>
    public class DocumentPropertyWrapper
    {
        public DocumentPropertyWrapper(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
