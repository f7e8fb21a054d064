using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// The user's voice for generated text: the chosen style, tones and role, with the styles and
    /// roles there are to choose from.
    /// </summary>
    public class Voice {
        public Voice(string selectedStyle, IEnumerable<string> selectedTones, bool needSetup, IEnumerable<Style> styles,
            IEnumerable<string> roles, Option<string> selectedRole) {
            SelectedStyle = selectedStyle;
            SelectedTones = selectedTones;
            NeedSetup = needSetup;
            Styles = styles;
            Roles = roles;
            SelectedRole = selectedRole;
        }

        public string SelectedStyle { get; }

        public IEnumerable<string> SelectedTones { get; }

        /// <summary>
        /// True while the user has not set a voice up yet.
        /// </summary>
        public bool NeedSetup { get; }

        public IEnumerable<Style> Styles { get; }

        public IEnumerable<string> Roles { get; }

        public Option<string> SelectedRole { get; }
    }
}
