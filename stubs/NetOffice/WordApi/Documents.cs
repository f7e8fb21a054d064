// Stand-in for Office's object model: Word's Documents, the documents open in a Word.
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Documents : COMObject
    {
        public Documents(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private WordHost Host => Proxy<WordHost>("Documents");

        public int Count => Host.Documents.Count;

        /// <summary>Creates a new empty document in a new window.</summary>
        public Document Add() => new Document(this, Host.New());
    }
}
