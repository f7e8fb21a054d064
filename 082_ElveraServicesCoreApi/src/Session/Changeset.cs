using System.Collections.Generic;
using Elvera.Services.CoreApi.Models;

namespace Elvera.Services.CoreApi.Session
{
    /// <summary>
    /// One committed batch of edits: the operations that turn the text of the previous version,
    /// PreviousTextLength characters long, into the text of Version.
    /// </summary>
    public struct Changeset
    {
        public List<CapiTextOperation> Operations;
        public int Version;
        public int PreviousTextLength;
    }
}
