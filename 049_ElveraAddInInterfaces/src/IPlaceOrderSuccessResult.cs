/*
 * Result of a placed order: an email plus the submitted date and the due date.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;

    public interface IPlaceOrderSuccessResult
    {
        string Email { get; }
        DateTime ProofreadDueDate { get; }
        DateTime ProofreadSubmittedDate { get; }
    }
}
