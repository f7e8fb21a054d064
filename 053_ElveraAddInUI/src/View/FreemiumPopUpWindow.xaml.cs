/*
 * Shows a pop-up that offers an upgrade and closes itself as soon as it loses activation. The
 * window builds its own view model, and callers pick the variant to display through
 * SetFreemiumPopUpWindowType or SetFreemiumAdvancedIssuesPopUpWindowType, both of which cast
 * DataContext back to that view model. The view model mirrors the application's user profile
 * stream into CurrentUserProfile and enables the upgrade command only while a profile is present.
 * Running the command records a tracking event and opens an upgrade URL in the browser. The
 * template selector maps the current window type to a XAML resource keyed by the type name
 * followed by "FreemiumTemplate".
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.ViewModel;
using Elvera.Api.Interfaces;
using Elvera.Tracking;
using Ninject;
using ReactiveUI;

namespace Elvera.AddIn.UI.View
{
  public partial class FreemiumPopUpWindow
  {
    public FreemiumPopUpWindow(
      TrackingClient tracking,
      [Named("dispatcherScheduler")] IScheduler dispatcherScheduler,
      IAddInApplication addInApplication,
      IPlatformService platformService,
      IEndpointsApiClient endpointsApi)
    {
      InitializeComponent();
      var viewModel = new FreemiumPopUpWindowViewModel(tracking, addInApplication, platformService, endpointsApi);

      // Deactivated is turned into an observable and marshalled onto the dispatcher scheduler, so
      // activating any other window closes this one; exceptions thrown by Close are swallowed.
      Observable.FromEventPattern<EventHandler, EventArgs>(h => new EventHandler(h), x => Deactivated += x, x => Deactivated -= x)
        .ObserveOn(dispatcherScheduler)
        .Subscribe(_ =>
        {
          try
          {
            Close();
          }
          catch (Exception)
          {
          }
        });
      // Both Set methods below cast DataContext to FreemiumPopUpWindowViewModel, so assigning any
      // other object here would make those casts throw.
      DataContext = viewModel;
    }

    private void CloseButtonClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

    public void SetFreemiumPopUpWindowType(FreemiumPopUpWindowType freemiumWindowType)
    {
      var vm = (FreemiumPopUpWindowViewModel) DataContext;
      vm.FreemiumWindowType = freemiumWindowType;
    }

    public void SetFreemiumAdvancedIssuesPopUpWindowType(int advancedIssuesCount)
    {
      var vm = (FreemiumPopUpWindowViewModel)DataContext;
      // A positive count selects AdvancedIssues and keeps the count; zero or a negative count
      // selects ZeroAdvancedIssues and stores 0, so -3 is stored as 0.
      if (advancedIssuesCount > 0)
      {
        vm.FreemiumWindowType = FreemiumPopUpWindowType.AdvancedIssues;
        vm.AdvancedIssuesCount = advancedIssuesCount;
      }
      else
      {
        vm.FreemiumWindowType = FreemiumPopUpWindowType.ZeroAdvancedIssues;
        vm.AdvancedIssuesCount = 0;
      }
    }
  }

    public class FreemiumPopUpWindowViewModel : ReactiveObject
    {
        private FreemiumPopUpWindowType freemiumWindowType = FreemiumPopUpWindowType.Unset;

        public FreemiumPopUpWindowType FreemiumWindowType
        {
            get { return freemiumWindowType; }
            set { this.RaiseAndSetIfChanged(ref freemiumWindowType, value); }
        }

        private int advancedIssuesCount;

        public int AdvancedIssuesCount
        {
            get { return advancedIssuesCount; }
            set { this.RaiseAndSetIfChanged(ref advancedIssuesCount, value); }
        }

        public ReactiveCommand<System.Reactive.Unit> NavigateToUpgradePage { get; set; }

        public IUserProfile CurrentUserProfile
        {
            get { return userProfile.Value; }
        }

        private readonly TrackingClient tracking;

        private readonly ObservableAsPropertyHelper<IUserProfile> userProfile;

        public FreemiumPopUpWindowViewModel(TrackingClient tracking, IAddInApplication addInApplication,
            IPlatformService platformService, IEndpointsApiClient endpointsApi)
        {
            this.tracking = tracking;

            // ToProperty raises change notifications for CurrentUserProfile on every new profile,
            // which lets the can-execute stream below re-evaluate.
            userProfile = addInApplication.UserProfile.ToProperty(this, x => x.CurrentUserProfile);

            // The command can run only while CurrentUserProfile is non-null; its parameter is
            // passed into the upgrade URL as a string, with null becoming an empty string.
            NavigateToUpgradePage = ReactiveCommand.CreateAsyncTask(
                this.WhenAny(x => x.CurrentUserProfile, x => x.GetValue() != null),
                async x =>
                {
                    // The tracking label is the enum name of the current window type, such as
                    // "AdvancedIssues".
                    tracking.TrackGetPremiumButtonClick(FreemiumWindowType.ToString());

                    var userProfile = CurrentUserProfile;
                    // The profile is read again because it can change between the can-execute
                    // check and execution.
                    if (userProfile != null)
                    {
                        platformService.OpenUrlInBrowser(endpointsApi.GetUpgradeUrl(userProfile.UserProfileData?.UserId, null, x?.ToString() ?? string.Empty, string.Empty));
                    }
                    await System.Threading.Tasks.Task.Yield();
                });
        }
    }

    public class FreemiumPopUpWindowTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            // Falls back to UnsetFreemiumTemplate when the item is null, unset or not a
            // FreemiumPopUpWindowType; when the container is not a FrameworkElement, the result is
            // null.
            if (Equals(frameworkElement, DependencyProperty.UnsetValue) || item == null || item == DependencyProperty.UnsetValue || !(item is FreemiumPopUpWindowType))
            {
                return frameworkElement?.FindResource("UnsetFreemiumTemplate") as DataTemplate;
            }
            // The key is the enum name plus a suffix, so AdvancedIssues looks up
            // AdvancedIssuesFreemiumTemplate.
            return frameworkElement?.FindResource(item + "FreemiumTemplate") as DataTemplate;
        }
    }
}
