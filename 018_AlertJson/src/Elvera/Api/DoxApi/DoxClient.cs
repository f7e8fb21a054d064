using System;
using AlertJson;
using Elvera.Api.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Api.DoxApi
{
    /// <summary>
    /// The client of the proofreading-order service: the turnaround options and prices for a word count,
    /// and the job made from a document. A server error is tried again, up to three times, before the
    /// call gives GenericError.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class DoxClient
    {
        internal DoxApiConfig config;

        internal IHttpClient http;

        internal ILoggerEx log;

        /// <summary>A document upload may take this long.</summary>
        internal FSharpOption<TimeSpan> createJobTimeout;

        public DoxClient(DoxApiConfig config, IHttpClient http)
        {
            this.config = config;
            this.http = http;
            this.log = Logging.Logging.GetLogger("Elvera.Api.DoxApi");
            this.createJobTimeout = FSharpOption<TimeSpan>.Some(TimeSpan.FromMinutes(5.0));
        }

        internal FSharpAsync<Result<ProofitTurnaroundOptions, Unit>> turnaroundOptions(AuthDetails auth, int wordsCount)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncCombinators.TurnaroundOptionsStarter(this, auth, wordsCount));
        }

        internal FSharpAsync<Result<ProofitCreateJob, Unit>> createJob(AuthDetails auth, DoxApiCreateJobOptions options)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncCombinators.CreateJobStarter(this, auth, options));
        }

        public FSharpAsync<ProofitTurnaroundOptions> TurnaroundOptions(int wordsCount, AuthDetails auth)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncCombinators.RetryWithDefault<ProofitTurnaroundOptions, Unit>(
                ProofitTurnaroundOptions.GenericError, new AsyncCombinators.TurnaroundOptionsThunk(this, wordsCount, auth)));
        }

        public FSharpAsync<ProofitCreateJob> CreateJob(DoxApiCreateJobOptions options, AuthDetails auth)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncCombinators.RetryWithDefault<ProofitCreateJob, Unit>(
                ProofitCreateJob.GenericError, new AsyncCombinators.CreateJobThunk(this, options, auth)));
        }
    }
}
