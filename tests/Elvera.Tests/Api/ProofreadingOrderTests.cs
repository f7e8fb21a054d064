using System;
using System.IO;
using System.Linq;
using AddInApiServer;
using Elvera.Api.Data;
using Elvera.Api.DoxApi;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace Elvera.Tests.Api
{
    /// <summary>A proofreading order through 018's DoxClient against the proofreading-order stand-in.</summary>
    public sealed class ProofreadingOrderTests : IDisposable
    {
        private readonly ApiHttpServer server = new ApiHttpServer(ApiHttpServer.FreePort());
        private readonly string document = Path.Combine(Path.GetTempPath(), "proofit-" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly AuthDetails auth = new AuthDetails("writer@example.test", "token-1", FSharpOption<string>.Some("csrf-1"), null, null);

        public ProofreadingOrderTests()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete(document);
        }

        private DoxClient Client() => new DoxClient(DoxApiConfig.CreateFromBaseUrl(new Uri(server.BaseUrl, "dox").ToString(), "http://127.0.0.1"), new DefaultHttpClient());

        [Fact]
        public void TurnaroundOptionsForAWordCountThenAJobForThatDocument()
        {
            File.WriteAllText(document, string.Join(" ", Enumerable.Repeat("word", 400)));
            ProofitTurnaroundOptions offered = FSharpAsync.RunSynchronously(Client().TurnaroundOptions(400, auth), null, null);

            TurnaroundOptionsResponse options = Assert.IsType<ProofitTurnaroundOptions.Success>(offered).Item;
            Assert.Equal(400, options.WordsCount);
            // Three turnarounds are offered: the cheapest three that take 400 words.
            Assert.Null(options.Options.Instant);
            Assert.Null(options.Options.ThreeHours);
            Assert.True(options.Options.SixHours.Value.IsAvailable);
            Assert.Equal(20.0, options.Options.SixHours.Value.Price);

            var job = new DoxApiCreateJobOptions(400, options.PriceOfferId, TurnaroundOptionType.SixHours, new FileInfo(document), new UserInputs(null, null, null, null), false);
            ProofitCreateJob created = FSharpAsync.RunSynchronously(Client().CreateJob(job, auth), null, null);

            ProofitCreateJobSuccess success = Assert.IsType<ProofitCreateJob.Success>(created).Item;
            Assert.Equal(6.0, (success.DueDate - success.EstimatedDate).TotalHours, 1);
            Assert.Equal("SixHours", server.Orders.Jobs.Single().Turnaround);

            // The same offer for a document of another length is refused as a word-count discrepancy.
            File.WriteAllText(document, "only three words");
            var wrong = new DoxApiCreateJobOptions(400, options.PriceOfferId, TurnaroundOptionType.SixHours, new FileInfo(document), new UserInputs(null, null, null, null), false);
            Assert.True(FSharpAsync.RunSynchronously(Client().CreateJob(wrong, auth), null, null).IsWordCountDiscrepancy);
        }
    }
}
