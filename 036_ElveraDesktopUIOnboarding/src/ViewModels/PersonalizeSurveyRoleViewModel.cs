/*
 * First survey step: the user picks one of three roles. Next sends the selection to the listener
 * as the Role answer only when something is selected, and Skip leaves the survey through the
 * listener. The options are created per instance, so each new page starts with nothing selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Windows.Input;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class PersonalizeSurveyRoleViewModel : PageOnboardingViewModel
    {
        public PersonalizeSurveyRoleViewModel(IOnboardingViewModelListener listener) : base(listener, "personalizeSurveyRoleStep")
        {
	        IsValid = true;
        }

        private IEnumerable<SurveyQuestionOption> _questions = new SurveyQuestionOption[]
        {
	        new SurveyQuestionOption("School", "school"),
	        new SurveyQuestionOption("Work", "work"),
	        new SurveyQuestionOption("Other projects", "other projects")
		};

		public IEnumerable<SurveyQuestionOption> Options
        {
	        get => _questions;
	        set => SetProperty(ref _questions, value);
        }

        private bool _isValid;

		public bool IsValid
		{
			get => _isValid;
			set => SetProperty(ref _isValid, value);
		}

        private ICommand _nextCommand;

        public override ICommand NextCommand => GetCommand(ref _nextCommand, Next);

        private ICommand _skipCommand;

        private ICommand _optionSelected;

        public ICommand SelectOptionCommand => GetCommand(ref _optionSelected, OnSelectOption);

        public ICommand SkipPersonalizationCommand => GetCommand(ref _skipCommand, SkipPersonalization);

        private void OnSelectOption(object paramTuple)
        {
	        var param = (Tuple<string, bool>)paramTuple;

            // Rewrites every option's flag: only the option whose Key matches and whose bool is
            // true stays selected, so picking a role deselects the others and a false toggle
            // clears them all.
            Options = _questions.Map(q =>
	        {
		        q.IsSelected = (q.Key.Equals(param.Item1) && param.Item2);
		        return q;
	        });

            IsValid = true;
        }

        private void Next()
		{
			var result = _questions.Filter(q => q.IsSelected).ToArray();
			// At least one role must be chosen; with none, IsValid goes false and nothing is sent.
			IsValid = result.Length > 0;

            if (IsValid)
				Listener?.OnPersonalizationSurveyAnswer(PersonalizationSurveyQuestionKey.Role, result);
		}

        private void SkipPersonalization()
        {
            // Leaves the survey without validating or sending any answer.
            Listener?.OnSkipPersonalizationSurvey();
		}

    }
}
