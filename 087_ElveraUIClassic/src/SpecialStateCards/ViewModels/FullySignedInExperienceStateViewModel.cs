/*
 * Action-required card for a signed-out user, with fixed English header, description and button
 * texts and a three-item checklist. Pressing its button only raises ActionClicked, so the
 * subscriber decides what signing in does.
 */
using System.Windows;
using System.Windows.Input;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Common.CustomControls;

namespace Elvera.UI.Classic.SpecialStateCards.ViewModels
{
	public class FullySignedInExperienceStateViewModel : ActionRequiredCardViewModel
	{
		private ICommand _authCommand;

		public event Elvera.Common.Batteries.Events.Event ActionClicked;

		public override string HeaderText => "You’re signed out of Elvera";

		public override string DescriptionText => "Get access to key features:";

		public override string ButtonText => "Sign in";

		/// <summary>
		/// The command's execute step raises ActionClicked. If nothing is subscribed, a click does
		/// nothing.
		/// </summary>
		public override ICommand ActionCommand => GetCommand(ref _authCommand, AuthCommandExecute);

		public override AccessibleButtonType AccessibleCommandType => AccessibleButtonType.PrimaryButton;

		/// <summary>
		/// A new list is built on every read. It is read once, in the constructor.
		/// </summary>
		private System.Collections.Generic.List<string> ChecklistItems => new System.Collections.Generic.List<string> { "Elvera suggestions", "Personal dictionary", "Writing statistics and tips" };

		public FullySignedInExperienceStateViewModel(HeaderViewModel headerViewModel)
			: base(headerViewModel)
        {
			// The items are appended to the base checklist, so any entries the base already holds
			// stay ahead of them.
			DescriptionChecklist.AddRange(ChecklistItems);
			ShowIcon = true;
		}

		private void AuthCommandExecute()
		{
			this.ActionClicked?.Invoke();
		}
	}
}
