/*
 * Saves and reads back a submitted date; the getter's nullable result allows for no stored date.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;

    public interface IDocumentProofitStorage
    {
        void SaveProofitSubmittedDate(DateTime submittedDate);
        DateTime? GetProofitSubmittedDate();
    }
}
