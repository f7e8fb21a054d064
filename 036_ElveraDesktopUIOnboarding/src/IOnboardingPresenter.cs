/*
 * Joins the web and native onboarding presenters and adds visibility, window position and hide
 * notifications.
 */
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.UI.Onboarding.Controller;
using Elvera.Desktop.UI.Onboarding.Converters;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Utils;
using Elvera.Utils.StateMachine;
using LanguageExt;

namespace Elvera.Desktop.UI.Onboarding
{
	/// <summary>
	/// Provides interface for presenting onboarding web-page.
	/// </summary>
	public interface IOnboardingPresenter : IWebOnboardingPresenter, INativeOnboardingPresenter
	{
		/// <summary>
		/// Current position as an Option; LocationChanged carries the same type.
		/// </summary>
		Option<Location<double>> CurrentLocation { get; }

		bool IsOnboardingVisible { get; }

		event Event<Option<Location<double>>> LocationChanged;

		event Event Hiding;

		void Hide ();
		
	}
}
