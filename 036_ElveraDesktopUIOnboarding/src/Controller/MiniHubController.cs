/*
 * Keeps the small hub window in step with sign-in. ShowPresenter shows the window with its view
 * model and records a hub-show metric, and OnStop hides the window. As an auth listener, the
 * controller sets the view model to loading just before an identity change. After the change it
 * either refreshes the identity or clears the loading flag. In both of these steps the window is
 * brought forward only if it is already visible. The other auth callbacks do nothing.
 */
using Elvera.Desktop.Gnar;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Utils;

namespace Elvera.Desktop.UI.Onboarding.Controller
{
    public class MiniHubController : IAuthListener
    {
        private readonly MiniHubViewModel _miniHubViewModel;
        private readonly IMiniHubPresenter _miniHubPresenter;
        private readonly IBusinessMetricTracker _businessMetricTracker;

        public MiniHubController(IMiniHubPresenter miniHubPresenter, MiniHubViewModel miniHubViewModel, IBusinessMetricTracker businessMetricTracker)
        {
            _miniHubViewModel = miniHubViewModel;
            _miniHubPresenter = miniHubPresenter;
            _businessMetricTracker = businessMetricTracker;
        }

        public void ShowPresenter()
        {
            _miniHubPresenter.ShowPresenter(_miniHubViewModel);
            _businessMetricTracker.HubShow();
        }

        public void OnStop()
        {
            _miniHubPresenter.HidePresenter();
        }

        public void OnLogIn(UiArea uiArea)
        {
        }

        public void OnSignUp(UiArea uiArea)
        {
        }

        public void OnLogOut()
        {
        }

        public void OnBeforeIdentityChanged()
        {
            _miniHubViewModel.IsLoading = true;
            _miniHubPresenter.ActivateIfVisible();
        }

        public void OnIdentityChanged(AuthResult result, AuthIntent authIntent)
        {
            // A finished result (any status except InProgress) refreshes the view model's
            // identity. An InProgress result only clears the loading flag that
            // OnBeforeIdentityChanged set.
            if (result.AuthStatus != AuthStatus.InProgress)
            {
                _miniHubViewModel.ChangeIdentity();
                _miniHubPresenter.ActivateIfVisible();
            }
            else
            {
                _miniHubViewModel.IsLoading = false;
            }
        }

        public void OnStartOnboarding()
        {
        }
    }
}
