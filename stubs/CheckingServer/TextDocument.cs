// Stand-in for the checking service: the text of a checked document, as the "submit_ot" changes make it.
using System;
using System.Text;

namespace CheckingServer
{
    public sealed class TextDocument
    {
        private readonly StringBuilder text = new StringBuilder();

        public string Text => text.ToString();

        public void Insert(int position, string inserted) => text.Insert(Math.Min(Math.Max(position, 0), text.Length), inserted ?? "");

        /// <summary>Deletes the text at position when it is the text the change names; false when it is not.</summary>
        public bool Delete(int position, string deleted)
        {
            deleted = deleted ?? "";
            if (position < 0 || position + deleted.Length > text.Length || text.ToString(position, deleted.Length) != deleted)
                return false;
            text.Remove(position, deleted.Length);
            return true;
        }
    }
}
