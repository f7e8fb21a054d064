using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.UI.ViewModel;
using Elvera.Api.Data;
using LanguageExt;
using Moq;
using ReactiveUI;
using Xunit;
using Unit = System.Reactive.Unit;

namespace Elvera.Tests.AddInUI
{
    /// <summary>
    /// The view models of the ribbon's windows that need no WPF object: muted suggestions, goals and
    /// about, each on the service it hands its work to.
    /// </summary>
    public class WindowViewModelTests
    {
        [Fact]
        public async Task UncheckedMutedCategoriesAreTurnedBackOnInTheDocument()
        {
            var processor = new Mock<IDocumentProcessor>();
            processor.Setup(p => p.GetMutedCategoryInfos()).Returns(new[]
            {
                new MutedCategoryInfo { Name = "Commas", Description = "Comma use", AlertsCount = 3 },
                new MutedCategoryInfo { Name = "Passive", Description = "Passive voice", AlertsCount = 2 }
            });
            processor.Setup(p => p.UnMuteCategories(It.IsAny<Seq<string>>())).ReturnsAsync(new MuteResult(AlertActionResult.Success));
            var viewModel = new MutedAlertsViewModel(new ObservablePropertyOf(processor.Object), new Mock<IDocumentSpecificTrackingClient> { DefaultValue = DefaultValue.Mock }.Object);

            viewModel.LoadData();
            Assert.Equal(new[] { "Commas", "Passive" }, viewModel.MutedAlertList.Select(x => x.Name));
            ((ICommand)viewModel.MutedAlertList[0].UnMuteAlert).Execute(null);
            await Task.Delay(100);
            Assert.Equal(3, viewModel.AffectingAlertsToUnmuteCount);
            ((ICommand)viewModel.SubmitMuting).Execute(null);

            processor.Verify(p => p.UnMuteCategories(It.Is<Seq<string>>(names => names.SequenceEqual(new[] { "Commas" }))), Times.Once);
        }

        [Fact]
        public async Task NewGoalsAreSetThroughTheRibbonOnlyWhenTheyChanged()
        {
            var set = new List<object>();
            var setGoals = new RecordingCommand(set.Add);
            var current = new Goals(Audience.General, Formality.Neutral, Elvera.Api.Data.Domain.General);
            var viewModel = new GoalsViewModel(current, true, true, setGoals, null);

            Assert.False(await viewModel.UpdateGoals.CanExecute.FirstAsync());
            viewModel.Audience = Audience.Expert;
            viewModel.Formality = null;
            Assert.True(await viewModel.UpdateGoals.CanExecute.FirstAsync());
            await viewModel.UpdateGoals.Execute().ToTask();

            var goals = Assert.IsType<Goals>(Assert.Single(set));
            Assert.Equal(Audience.Expert, goals.Audience);
            Assert.Equal(Formality.Neutral, goals.Formality);
            Assert.Equal(Elvera.Api.Data.Domain.General, goals.Domain);
        }

        [Fact]
        public void AboutOpensTheSupportAndTermsPagesOfItsResources()
        {
            var opened = new List<string>();
            var platform = new Mock<IPlatformService>();
            platform.Setup(p => p.OpenUrlInBrowser(It.IsAny<string>())).Callback<string>(opened.Add);
            var viewModel = new AboutViewModel(Mock.Of<IAddInVersionProvider>(v => v.AddInVersion == new Version(6, 8, 263)), platform.Object);

            ((ICommand)viewModel.OpenSupportUrl).Execute(null);
            ((ICommand)viewModel.OpenTermsOfServiceUrl).Execute(null);

            Assert.Equal("6.8.263", viewModel.AddInVersion);
            Assert.Equal(new[] { "https://support.elvera.example", "https://www.elvera.example/terms" }, opened);
        }

        /// <summary>The ribbon's command that sets the document's goals, recording them.</summary>
        private sealed class RecordingCommand : ReactiveCommand<object, Unit>
        {
            public RecordingCommand(Action<object> record)
                : base(x => Observable.Start(() => record(x), System.Reactive.Concurrency.ImmediateScheduler.Instance), Observable.Return(true), System.Reactive.Concurrency.ImmediateScheduler.Instance)
            {
            }
        }

        /// <summary>The document processor of the document whose window is open.</summary>
        private sealed class ObservablePropertyOf : Elvera.Batteries.ObservableProperty<IDocumentProcessor>
        {
            public ObservablePropertyOf(IDocumentProcessor processor)
                : base(processor)
            {
            }
        }
    }
}
