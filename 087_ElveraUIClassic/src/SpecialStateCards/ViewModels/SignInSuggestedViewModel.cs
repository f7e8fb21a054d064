/*
 * Sign-in card whose checklist and description depend on the account the user had before. A former
 * institution user gets the three premium points plus two business points, five in all. A former
 * premium user gets only the three premium points, and anyone else gets an empty checklist. The
 * description uses premium wording if either flag is set. The button only raises ActionClicked.
 */
using System.Windows.Input;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Common.CustomControls;
using Prop = Elvera.UI.Classic.Properties.Resources;

namespace Elvera.UI.Classic.SpecialStateCards.ViewModels
{
	public class SignInSuggestedViewModel : ActionRequiredCardViewModel
	{
		/// <summary>
		/// Kept after construction because DescriptionText reads both flags on every access.
		/// </summary>
		private readonly bool _wasInstitution;
		private readonly bool _wasPremium;
		private ICommand _logInCommand;


		public SignInSuggestedViewModel(HeaderViewModel headerViewModel, bool wasInstitution, bool wasPremium):base(headerViewModel)
		{
			_wasInstitution = wasInstitution;
			_wasPremium = wasPremium;
			
			// Institution is checked first, so when both flags are true the user gets the
			// five-item institution list and not just the three premium points.
			if (wasInstitution)
			{
				DescriptionChecklist.AddRange(PremiumChecklistItems);
				DescriptionChecklist.AddRange(ExtraBusinessChecklistItems);
			}
			else if (wasPremium)
			{
				DescriptionChecklist.AddRange(PremiumChecklistItems);
			}
		}

		public event Elvera.Common.Batteries.Events.Event ActionClicked;
		public override string HeaderText => Prop.Card_SignInSuggested_Header;
		/// <summary>
		/// For example, wasInstitution false and wasPremium true gives the premium description,
		/// while both false gives the free one.
		/// </summary>
		public override string DescriptionText => _wasInstitution || _wasPremium ? Prop.Card_SignInSuggested_Description_Premium : Prop.Card_SignInSuggested_Description_Free;

		public override string ButtonText => Prop.Card_SignInSuggested_Action;

		public override ICommand ActionCommand => GetCommand(ref _logInCommand, LogInCommandExecute);

		public override AccessibleButtonType AccessibleCommandType => AccessibleButtonType.PrimaryButton;


		private System.Collections.Generic.List<string> PremiumChecklistItems
		{
			get
			{
				return new System.Collections.Generic.List<string>
				{
					Prop.Card_SignInSuggested_Description_Point1, Prop.Card_SignInSuggested_Description_Point2,
					Prop.Card_SignInSuggested_Description_Point3
				};
			}
		}

		private System.Collections.Generic.List<string> ExtraBusinessChecklistItems
		{
			get
			{
				return new System.Collections.Generic.List<string>
				{
					Prop.Card_SignInSuggested_Description_Point4, Prop.Card_SignInSuggested_Description_Point5
				};
			}
		}


		/// <summary>
		/// Raising the event is the whole action. If nothing is subscribed, a click does nothing.
		/// </summary>
		private void LogInCommandExecute()
		{
			this.ActionClicked?.Invoke();
		}
	}
}
