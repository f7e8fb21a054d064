using System;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using AddInApiServer;
using AuthServer;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.ViewModel;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Moq;
using Xunit;

namespace Elvera.Tests.AddInUI
{
    /// <summary>
    /// The Proofit order of the ribbon's Proofit window: its view model asks the proofreading-order
    /// stand-in for the turnarounds of the document's words, and places the order for the chosen one
    /// through the auth session of the add-in's checking API.
    /// </summary>
    public sealed class ProofitOrderTests : IDisposable
    {
        private readonly AuthHttpServer auth = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly ApiHttpServer api = new ApiHttpServer(ApiHttpServer.FreePort());
        private readonly string document = Path.Combine(Path.GetTempPath(), "proofit-order-" + Guid.NewGuid().ToString("N") + ".txt");

        public ProofitOrderTests()
        {
            auth.Start();
            api.Start();
        }

        public void Dispose()
        {
            auth.Dispose();
            api.Dispose();
            File.Delete(document);
        }

        [Fact]
        public async Task AnOrderForTheChosenTurnaroundReachesTheProofreadingService()
        {
            File.WriteAllText(document, string.Join(" ", Enumerable.Repeat("word", 120)));
            var extractor = new Mock<IDocumentTextExtractor>();
            extractor.Setup(x => x.GetWordsCount()).ReturnsAsync(120);
            extractor.Setup(x => x.GetDocumentFile()).ReturnsAsync(() => Tuple.Create(new FileInfo(document), (IDisposable)System.Reactive.Disposables.Disposable.Empty));
            var profile = Mock.Of<IUserProfile>(p => p.Username == "writer@example.test");
            var application = new Mock<IAddInApplication> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.SpellcheckingApi).Returns(new ObservableProperty<ISpellcheckingApi>(Mock.Of<ISpellcheckingApi>(s => s.AuthSession == AddInSession.Open(auth, api))));
            application.Setup(a => a.UserProfile).Returns(new ObservableProperty<IUserProfile>(profile));

            var viewModel = new ProofitViewModel(application.Object, Mock.Of<IEndpointsApiClient>(),
                new Mock<IDocumentSpecificTrackingClient> { DefaultValue = DefaultValue.Mock }.Object, extractor.Object,
                new ObservableProperty<IUserProfile>(profile), Mock.Of<IDocumentProofitStorage>(), ImmediateScheduler.Instance, Mock.Of<IPlatformService>());

            Assert.Equal(LoadDataCommandResult.Success, await viewModel.LoadDataCommand.Execute().ToTask());
            ((ICommand)viewModel.ClickOnTurnaroudOption).Execute(viewModel.TurnaroundOptionTop);
            var order = await viewModel.PlaceOrder.Execute().ToTask();

            var job = Assert.Single(api.Orders.Jobs);
            Assert.Equal("ThreeDays", job.Turnaround);
            Assert.Equal(120, job.Words);
            Assert.Equal(File.ReadAllText(document), job.Text);
            Assert.Equal("writer@example.test", order.Email);
            Assert.Equal(job.Due.ToLocalTime(), order.ProofreadDueDate, TimeSpan.FromSeconds(1));
            Assert.Null(viewModel.ErrorMessageFormatted);
        }
    }
}
