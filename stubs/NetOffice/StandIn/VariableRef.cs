// Stand-in for Office's object model: a document variable looked up by name.
using System.Runtime.InteropServices;

namespace NetOffice.StandIn
{
    /// <summary>
    /// A name in a document's variables. Looking a name up never fails; using a name the document
    /// does not hold fails as Word's deleted object does.
    /// </summary>
    internal sealed class VariableRef
    {
        public const int ObjectHasBeenDeleted = unchecked((int)0x800A16C1);

        internal VariableRef(WordDoc doc, string name)
        {
            Doc = doc;
            Name = name;
        }

        public WordDoc Doc { get; }

        public string Name { get; }

        public int Index => Doc.Variables.FindIndex(v => v.Key == Name);

        public int RequireIndex()
        {
            var index = Index;
            return index >= 0 ? index : throw new COMException("Object has been deleted.", ObjectHasBeenDeleted);
        }
    }
}
