/*
 * Backs a small hub view whose user flags are read live from the auth manager and enterprise
 * settings rather than stored. Its commands start sign-up or log-in through the auth manager, open
 * configured links in the browser, or raise OnOpenSettingsWindow, and the link and settings
 * actions each log a hub click. Because the flags are computed, nothing refreshes them on its own:
 * the owner calls ChangeIdentity after the sign-in state changes, so bound views re-read them and
 * loading ends.
 */
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Onboarding.Properties;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public class MiniHubViewModel : ViewModelBase
	{
		public event Event OnOpenSettingsWindow;

		private readonly WebHelper _webHelper;
		private readonly IAuthManager _authManager;
		private readonly IBusinessMetricTracker _businessMetricTracker;
		private readonly IEnterpriseSecuritySettingsProvider _enterpriseSecuritySettingsProvider;

		public MiniHubViewModel(WebHelper webHelper, IAuthManager authManager,
			IBusinessMetricTracker businessMetricTracker, IEnterpriseSecuritySettingsProvider enterpriseSecuritySettingsProvider)
		{
			_webHelper = webHelper;
			_authManager = authManager;
			_businessMetricTracker = businessMetricTracker;
			_enterpriseSecuritySettingsProvider = enterpriseSecuritySettingsProvider;

			// Loading starts only when no one is signed in yet, and stays on until ChangeIdentity
			// or another caller clears it.
			IsLoading = !IsUserSignedIn;
		}

		public bool IsUserSignedIn => _authManager.AuthStatus == AuthStatus.LoggedIn;

		/// <summary>
		/// Anonymous users never count as premium, whatever the premium flag says.
		/// </summary>
		public bool IsUserPremium => !_authManager.UserInfo.IsAnonymous && _authManager.UserInfo.IsPremium;

		public bool IsUserBusiness => !_authManager.UserInfo.IsAnonymous && _authManager.UserInfo.IsInstitution;

		/// <summary>
		/// Only business accounts can be blocked: a personal user may always open a new document,
		/// while a business user may do so only when DocsDisabled is false.
		/// </summary>
		public bool IsNewDocumentAllowed => !IsUserBusiness || !_enterpriseSecuritySettingsProvider.DocsDisabled;

		private bool _loading;

		public bool IsLoading
		{
			get => _loading;
			set
			{
				_loading = value;
				NotifyPropertyChanged(nameof(IsLoading));
			}
		}


		private ICommand _signUpCommand;

		public ICommand SignUpCommand => GetCommand(ref _signUpCommand, SignUpCommandExecute);

		private ICommand _logInCommand;

		public ICommand LogInCommand => GetCommand(ref _logInCommand, LogInCommandExecute);

		private ICommand _whereWorksCommand;

		public ICommand WhereWorksCommand => GetCommand(ref _whereWorksCommand, WhereWorksExecute);

		private ICommand _openNewDocumentCommand;

		public ICommand OpenNewDocumentCommand => GetCommand(ref _openNewDocumentCommand, OpenNewDocument);

		private ICommand _openSettingsCommand;

		public ICommand OpenSettingsCommand => GetCommand(ref _openSettingsCommand, OpenSettings);

		/// <summary>
		/// Ends loading, then announces every computed flag so bindings pick up the new user.
		/// </summary>
		public void ChangeIdentity()
		{
			IsLoading = false;
			NotifyPropertyChanged(nameof(IsUserSignedIn));
			NotifyPropertyChanged(nameof(IsUserPremium));
			NotifyPropertyChanged(nameof(IsUserBusiness));
			NotifyPropertyChanged(nameof(IsNewDocumentAllowed));
		}

		/// <summary>
		/// Forwards to the auth manager tagged with the Hub area; the command returns before the
		/// login finishes.
		/// </summary>
		private async void LogInCommandExecute()
		{
			await _authManager.LogInAsync(UiArea.Hub);
		}

		private async void SignUpCommandExecute()
		{
			await _authManager.SignUpAsync(UiArea.Hub);
		}

		private void WhereWorksExecute()
		{
			_webHelper.OpenUrlInBrowser(Resources.MiniHub_Hyperlink_Where_Works);
			_businessMetricTracker.HubClick(HubClickAction.WhereElveraWorks);
		}

		private void OpenNewDocument()
		{
			_webHelper.OpenUrlInBrowser(Resources.MiniHub_Hyperlink_NewDocument);
			_businessMetricTracker.HubClick(HubClickAction.OpenNewDocument);
		}

		private void OpenSettings()
		{
			// The settings window is opened by whoever subscribes; with no subscriber, only the
			// click is logged.
			OnOpenSettingsWindow?.Invoke();
			_businessMetricTracker.HubClick(HubClickAction.Settings);
		}
	}
}
