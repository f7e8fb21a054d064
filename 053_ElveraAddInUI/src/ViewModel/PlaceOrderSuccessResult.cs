/*
 * Holds the result of a successfully placed order: an email plus due and submitted dates that are
 * stored as given and converted to local time on each read.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    using System;

    using Elvera.AddIn.Interfaces;

    public class PlaceOrderSuccessResult : IPlaceOrderSuccessResult
    {
        private readonly DateTime proofreadDueDate;
        private readonly DateTime proofreadSubmittedDate;

        public string Email { get; }

        /// <summary>
        /// ToLocalTime treats an Unspecified Kind as UTC and returns a Local Kind value unchanged,
        /// so callers should pass UTC times.
        /// </summary>
        public DateTime ProofreadDueDate => this.proofreadDueDate.ToLocalTime();

        public DateTime ProofreadSubmittedDate => this.proofreadSubmittedDate.ToLocalTime();

        public PlaceOrderSuccessResult(string email, DateTime proofreadDueDate, DateTime proofreadSubmittedDate)
        {
            this.Email = email;
            this.proofreadDueDate = proofreadDueDate;
            this.proofreadSubmittedDate = proofreadSubmittedDate;
        }
    }
}
