using System.Collections.Generic;
using System.Windows.Input;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Common.CustomControls;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.SpecialStateCards.ViewModels
{
    /// <summary>
    /// Base of the cards that ask the user to act (sign in, finish onboarding, quit): a header,
    /// texts, an optional checklist and one action button.
    /// </summary>
    public abstract class ActionRequiredCardViewModel : ViewModelBase
    {
        private bool _showIcon;

        protected ActionRequiredCardViewModel(HeaderViewModel headerViewModel)
        {
            HeaderContent = headerViewModel;
        }

        public HeaderViewModel HeaderContent { get; }

        public abstract string HeaderText { get; }

        public abstract string DescriptionText { get; }

        public abstract string ButtonText { get; }

        public abstract ICommand ActionCommand { get; }

        public virtual AccessibleButtonType AccessibleCommandType => AccessibleButtonType.None;

        /// <summary>
        /// Points listed under the description; subclasses fill it in their constructors.
        /// </summary>
        public List<string> DescriptionChecklist { get; } = new List<string>();

        public bool ShowIcon
        {
            get => _showIcon;
            protected set => SetProperty(ref _showIcon, value);
        }
    }
}
