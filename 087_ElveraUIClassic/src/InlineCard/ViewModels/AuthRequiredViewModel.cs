/*
 * Turns a treatment string, given once at construction, into a layout variant, a title and a
 * description for a signed-out inline card. Each of the three properties switches on that same
 * string, so they stay consistent with each other. Any unlisted value falls back to the
 * warning-icon layout and the signed-out wording. The sign-in command is supplied from outside and
 * stored through the base SetProperty.
 */
using Elvera.UI.Common.CustomControls;
using System.Windows.Input;
using System.ComponentModel;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    public class AuthRequiredViewModel : CardItemViewModel
    {
        /// <summary>
        /// Assigned only in the constructor, so every property below gives the same answer for the
        /// life of the instance.
        /// </summary>
        private string _fullySignedInTreatment;
        private ICommand _authCommand;

        public enum LayoutType
        {
            WarningIcon,
            DelightIcon,
            DelightIconTitleOnly,
            CuriosityBlur
        }

        public AuthRequiredViewModel(string fullySignedInTreatment)
        {
            _fullySignedInTreatment = fullySignedInTreatment;
        }

        /// <summary>
        /// Two treatments share one layout, so "header_question" and "header_delight" both give
        /// DelightIconTitleOnly. A null or unrecognised string reaches the default branch and gives
        /// WarningIcon.
        /// </summary>
        public LayoutType Variant
        {
            get
            {
                switch (_fullySignedInTreatment)
                {
                    case "warning_icon":
                        return LayoutType.WarningIcon;
                    case "delight_icon":
                        return LayoutType.DelightIcon;
                    case "header_delight":
                    case "header_question":
                        return LayoutType.DelightIconTitleOnly;
                    case "curiosity_blur":
                        return LayoutType.CuriosityBlur;
                    default:
                        return LayoutType.WarningIcon;
                }
            }
        }

        /// <summary>
        /// Only three treatments get their own title. "warning_icon", "delight_icon" and any
        /// unknown value all share the signed-out default.
        /// </summary>
        public string Title
        {
            get
            {
                switch (_fullySignedInTreatment)
                {
                    case "header_question":
                        return "Want access to all your suggestions?";
                    case "header_delight":
                        return "Suggestions are waiting for you!";
                    case "curiosity_blur":
                        return "Sign in to unlock writing suggestions";
                    default:
                        return "You're signed out of Elvera";
                }
            }
        }

        /// <summary>
        /// The two header treatments return an empty string, which matches the title-only layout
        /// that Variant picks for them.
        /// </summary>
        public string Description
        {
            get
            {
                switch (_fullySignedInTreatment)
                {
                    case "header_delight":
                    case "header_question":
                        return string.Empty;
                    case "curiosity_blur":
                        return "Unsplit the infinitive";
                    default:
                        return "You won’t get any writing suggestions until you sign back in.";
                }
            }
        }

        public string CTAText => "Sign in";

        /// <summary>
        /// The owner assigns this after construction. The view model only stores the command and
        /// never runs it.
        /// </summary>
        public ICommand AuthCommand
        {
            get => _authCommand;
            set => SetProperty(ref _authCommand, value);
        }
    }
}
