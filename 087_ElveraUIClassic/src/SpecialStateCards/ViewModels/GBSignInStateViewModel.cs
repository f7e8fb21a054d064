/*
 * Sign-in card whose header, description, button text and four checklist items all come from
 * resource strings. The card's action only raises ActionClicked for its subscriber to handle.
 */
using System.Windows.Input;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Common.CustomControls;
using Prop = Elvera.UI.Classic.Properties.Resources;


namespace Elvera.UI.Classic.SpecialStateCards.ViewModels
{
	public class GBSignInStateViewModel : ActionRequiredCardViewModel
	{
		private ICommand _logInCommand;
		
		public GBSignInStateViewModel(HeaderViewModel headerViewModel):base(headerViewModel)
		{
			// The checklist is filled once, here. Because ChecklistItems builds a new list on each
			// read, resource values are taken at construction time.
			DescriptionChecklist.AddRange(ChecklistItems);
			this.ShowIcon = true;
		}

		public event Elvera.Common.Batteries.Events.Event ActionClicked;
		public override string HeaderText => Prop.Card_SignInSuggested_Header_GB;
		public override string DescriptionText => Prop.Card_SignInSuggested_Description_GB;

		public override string ButtonText => Prop.Card_SignInSuggested_Action;

		/// <summary>
		/// Clicking the button runs LogInCommandExecute, which only raises ActionClicked. Without a
		/// subscriber, nothing happens.
		/// </summary>
		public override ICommand ActionCommand => GetCommand(ref _logInCommand, LogInCommandExecute);

		public override AccessibleButtonType AccessibleCommandType => AccessibleButtonType.PrimaryButton;

		/// <summary>
		/// Resource points 6 to 9 are used here; points 1 to 5 belong to SignInSuggestedViewModel.
		/// </summary>
		private System.Collections.Generic.List<string> ChecklistItems => new System.Collections.Generic.List<string> { Prop.Card_SignInSuggested_Description_Point6, 
			Prop.Card_SignInSuggested_Description_Point7, 
			Prop.Card_SignInSuggested_Description_Point8, 
			Prop.Card_SignInSuggested_Description_Point9
		};

		private void LogInCommandExecute()
		{
			this.ActionClicked?.Invoke();
		}
	}
}
