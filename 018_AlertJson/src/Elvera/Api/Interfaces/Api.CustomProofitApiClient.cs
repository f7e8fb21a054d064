/*
 * Declares the Proofit client calls: turnaround options for a word count, and creating a job.
 */
using System.Threading.Tasks;
using Elvera.Api.Data;

namespace Elvera.Api.Interfaces
{
    public interface IProofitApiClient
    {
        Task<ProofitTurnaroundOptions> TurnaroundOptions(int wordsCount);

        Task<ProofitCreateJob> CreateJob(DoxApiCreateJobOptions options);
    }
}
