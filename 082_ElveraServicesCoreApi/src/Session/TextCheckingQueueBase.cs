/*
 * An abstract contract that returns text operations for an integer version, with a nested
 * exception type for revisions that are no longer valid.
 */
using System;
using System.Collections.Generic;
using TextOperation = Elvera.Services.CoreApi.Models.CapiTextOperation;
using LanguageExt;

namespace Elvera.Services.CoreApi.Session
{
    public abstract class TextCheckingQueueBase
    {
        public abstract List<TextOperation> GetTextOperations(int version);

        public class RevisionNoLongerValidException : Exception
        {
            /// <summary>
            /// It takes no arguments, so it carries no message or revision number.
            /// </summary>
            public RevisionNoLongerValidException()
            {
            }
        }
    }
}
