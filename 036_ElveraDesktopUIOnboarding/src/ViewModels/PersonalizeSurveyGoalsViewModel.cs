/*
 * Second survey step: it shows goal options picked by the role chosen earlier, lets the user
 * toggle them, and on Next sends one to three selected options to the listener as the
 * WritingConcerns answer. The selection lives on the option objects themselves. Counts out of
 * range set IsValid false with a matching ErrorMessage, and any new toggle clears that state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using Elvera.Desktop.Core.Onboarding;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public class PersonalizeSurveyGoalsViewModel : PageOnboardingViewModel
	{
		private readonly UserRole? _userRole;

		/// <summary>
		/// Eight options per role, each list ending with Other; these objects are static and
		/// mutable, so a choice made on one page instance is still marked on the next.
		/// </summary>
		private static readonly Dictionary<UserRole, IEnumerable<SurveyQuestionOption>> _questionsByUserRole =
			new Dictionary<UserRole, IEnumerable<SurveyQuestionOption>>(3)
			{
				{UserRole.Student, new SurveyQuestionOption[]{
					new SurveyQuestionOption("Mistake-free writing on my desktop and my phone", "SpellingGrammar"),
					new SurveyQuestionOption("Save time proofreading my assignments", "Proofreading"),
					new SurveyQuestionOption("Feel confident about submitting my best work", "Confident"),
					new SurveyQuestionOption("Write compelling, convincing work that resonates", "Compelling"),
					new SurveyQuestionOption("Improve my grades with better quality work", "ImproveGrades"),
					new SurveyQuestionOption("Ensure my academic work is plagiarism-free", "Plagiarism"),
					new SurveyQuestionOption("Improve my written communication skills", "ImproveSkills"),
					new SurveyQuestionOption("Other", "Other")
				}},
				{UserRole.Work, new SurveyQuestionOption[]{
					new SurveyQuestionOption("Mistake-free writing on my desktop and my phone", "SpellingGrammar"),
					new SurveyQuestionOption("Improve my written communication skills", "ImproveSkills"),
					new SurveyQuestionOption("Feel confident about submitting my best work", "Confident"),
					new SurveyQuestionOption("Ensure my writing is clear, correct, and concise", "Conciseness"),
					new SurveyQuestionOption("Write compelling, convincing work that resonates", "Compelling"),
					new SurveyQuestionOption("Write emails, documents, and content faster", "Efficiency"),
					new SurveyQuestionOption("Better connect with clients and colleagues", "BetterConnect"),
					new SurveyQuestionOption("Other", "Other")
				}},
				{UserRole.Other, new SurveyQuestionOption[]{
					new SurveyQuestionOption("Mistake-free writing on my desktop and my phone", "SpellingGrammar"),
					new SurveyQuestionOption("Feel confident about my writing and work", "Confident"),
					new SurveyQuestionOption("Save time on formatting and reviewing my work", "Proofreading"),
					new SurveyQuestionOption("Improve my written communication skills", "ImproveSkills"),
					new SurveyQuestionOption("Write compelling, convincing work that resonates", "Compelling"),
					new SurveyQuestionOption("Write emails, documents, and content faster", "Efficiency"),
					new SurveyQuestionOption("Better connect with friend, family, and colleagues", "BetterConnect"),
					new SurveyQuestionOption("Other", "Other")
				}}
			};

		/// <summary>
		/// A null role falls back to the Other list; a role missing from the table throws
		/// KeyNotFoundException on read.
		/// </summary>
		public IEnumerable<SurveyQuestionOption> Options => _questionsByUserRole[_userRole ?? UserRole.Other];


		public PersonalizeSurveyGoalsViewModel(IOnboardingViewModelListener listener, UserRole? userRole) : base(listener, "personalizeSurveyGoalsStep")
        {
	        // Starts valid so the page opens without an error; within this class only Next can set
	        // it false.
	        IsValid = true;
	        _userRole = userRole;
        }

		private bool _isValid;

		public bool IsValid
		{
			get => _isValid;
			set => SetProperty(ref _isValid, value);
		}

		/// <summary>
		/// Preset to the empty-selection text; Next overwrites it only when a count is out of
		/// range, and otherwise leaves the last message.
		/// </summary>
		private string _errorMessage = "Please make a selection to continue.";

		public string ErrorMessage
		{
			get => _errorMessage;
			set => SetProperty(ref _errorMessage, value);
		}

		private ICommand _nextCommand;

        public override ICommand NextCommand => GetCommand(ref _nextCommand, Next);

        private ICommand _optionSelected;

        public ICommand SelectOptionCommand => GetCommand(ref _optionSelected, OnSelectOption);

        /// <summary>
        /// The parameter must be a Tuple&lt;string, bool&gt; of option key and new state; any other
        /// type throws on the cast.
        /// </summary>
        private void OnSelectOption(object paramTuple)
        {
	        var param = (Tuple<string, bool>)paramTuple;
	        // Changes only the option whose Key equals the tuple's string; the count is not
	        // checked until Next.
	        Options.Find(s => s.Key.Equals(param.Item1)).Do(s => s.IsSelected = param.Item2);
            // Any toggle clears a shown error, even one that pushes the count past three.
            IsValid = true;
        }

        private void Next()
		{
			var result = Options.Filter(q => q.IsSelected).ToArray();

			// Worked cases: with none selected, the empty-selection message is set; with four or
			// more, the limit message is set, and both leave IsValid false. With two selected, the
			// old message stays, IsValid becomes true, and those two options are sent.
			if(result.Length == 0)
				ErrorMessage = "Please make a selection to continue.";
			else if (result.Length > 3)
				ErrorMessage = "Please select no more than 3 options.";

			IsValid = result.Length > 0 && result.Length < 4;
			if (IsValid)
				Listener?.OnPersonalizationSurveyAnswer(PersonalizationSurveyQuestionKey.WritingConcerns, result);
		}

    }
}
