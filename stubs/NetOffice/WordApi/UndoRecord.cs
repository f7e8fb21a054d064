// Stand-in for Office's object model: Word's UndoRecord (custom undo entries).
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    /// <summary>Edits made between StartCustomRecord and EndCustomRecord are one undo entry of that name.</summary>
    public class UndoRecord : COMObject
    {
        public UndoRecord(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public void StartCustomRecord(string name) => Proxy<WordHost>(nameof(StartCustomRecord)).OpenUndoRecord = name;

        public void EndCustomRecord() => Proxy<WordHost>(nameof(EndCustomRecord)).OpenUndoRecord = null;
    }
}
