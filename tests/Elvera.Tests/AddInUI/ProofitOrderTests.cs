using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using AddInApiServer;
using AuthServer;
using Elvera.AddIn.Connect;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.ViewModel;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Moq;
using NetOffice.StandIn;
using Xunit;

namespace Elvera.Tests.AddInUI
{
    /// <summary>
    /// The Proofit order of the ribbon's Proofit window: its view model asks the proofreading-order
    /// stand-in for the turnarounds of the document's words, and places the order for the chosen one
    /// through the auth session of the add-in's checking API, with a copy of the document that the
    /// add-in's extractor has Word make on its thread.
    /// </summary>
    public sealed class ProofitOrderTests : IDisposable
    {
        private readonly AuthHttpServer auth = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly ApiHttpServer api = new ApiHttpServer(ApiHttpServer.FreePort());
        private readonly WordHost word = new WordHost();
        private readonly Dispatcher wordThread;

        public ProofitOrderTests()
        {
            auth.Start();
            api.Start();
            var started = new ManualResetEventSlim();
            Dispatcher dispatcher = null;
            new Thread(() =>
            {
                dispatcher = Dispatcher.CurrentDispatcher;
                started.Set();
                Dispatcher.Run();
            }) { IsBackground = true }.Start();
            started.Wait();
            wordThread = dispatcher;
        }

        public void Dispose()
        {
            auth.Dispose();
            api.Dispose();
            wordThread.InvokeShutdown();
            word.Quit();
        }

        [Fact]
        public async Task AnOrderForTheChosenTurnaroundReachesTheProofreadingService()
        {
            var document = word.New(string.Join(" ", Enumerable.Repeat("word", 119)) + "\rlast");
            document.AddComment(0, 4, "Is this the right word?");
            var extractor = new DocumentTextExtractor(new NetOffice.WordApi.Application(null, word).ActiveDocument, wordThread);
            var profile = Mock.Of<IUserProfile>(p => p.Username == "writer@example.test");
            var application = new Mock<IAddInApplication> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.SpellcheckingApi).Returns(new ObservableProperty<ISpellcheckingApi>(Mock.Of<ISpellcheckingApi>(s => s.AuthSession == AddInSession.Open(auth, api))));
            application.Setup(a => a.UserProfile).Returns(new ObservableProperty<IUserProfile>(profile));

            var viewModel = new ProofitViewModel(application.Object, Mock.Of<IEndpointsApiClient>(),
                new Mock<IDocumentSpecificTrackingClient> { DefaultValue = DefaultValue.Mock }.Object, extractor,
                new ObservableProperty<IUserProfile>(profile), Mock.Of<IDocumentProofitStorage>(), ImmediateScheduler.Instance, Mock.Of<IPlatformService>());

            Assert.Equal(LoadDataCommandResult.Success, await viewModel.LoadDataCommand.Execute().ToTask());
            ((ICommand)viewModel.ClickOnTurnaroudOption).Execute(viewModel.TurnaroundOptionTop);
            var order = await viewModel.PlaceOrder.Execute().ToTask();

            var job = Assert.Single(api.Orders.Jobs);
            Assert.Equal("ThreeDays", job.Turnaround);
            Assert.Equal(120, job.Words);
            Assert.Equal(document.Text.TrimEnd('\r').Replace("\r", "\r\n"), job.Text);
            Assert.Equal(new[] { "Is this the right word?" }, job.Comments);
            Assert.EndsWith(".docx", job.FileName);
            Assert.Equal("writer@example.test", order.Email);
            Assert.Equal(job.Due.ToLocalTime(), order.ProofreadDueDate, TimeSpan.FromSeconds(1));
            Assert.Null(viewModel.ErrorMessageFormatted);
        }
    }
}
