/*
 * Shows the survey's first step, which asks for the user's role, keeps the role taken from the
 * answer and passes it to the goals step. Skipping jumps straight to personalized plans with no
 * role.
 */
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.UI.Onboarding.Converters;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
	public class PersonalizeSurveyRoleState : State
	{
		/// <summary>
		/// Stays null until a Role answer converts to a known role; OnNext reads it when it builds
		/// the goals state.
		/// </summary>
		private UserRole? _userRole;

		public PersonalizeSurveyRoleState(OnboardingContext context) : base(context)
		{
		}

		public override State? OnStateEnter()
		{
			Context.OnboardingViewModel.SetPersonalizeSurveyRolePage();
			Context.BusinessMetricTracker.OnboardingPersonalizationSurveyRoleShow();

			return default;
		}

		public override State OnNext()
		{
			return new PersonalizeSurveyGoalsState(Context, _userRole);
		}

		public override State? OnSkipPersonalizationSurvey()
		{
			Context.BusinessMetricTracker.OnboardingPersonalizationSurveySkipClick();
			return new PersonalizedPlansState(Context, default);
		}

		public override State? OnPersonalizationSurveyAnswer(
			PersonalizationSurveyQuestionKey key,
			IEnumerable<SurveyQuestionOption> answers)
		{
			if (key == PersonalizationSurveyQuestionKey.Role)
			{
				// First needs at least one option, and a key that does not convert leaves the role
				// null. Answers under any other key advance without touching the role.
				_userRole = UserData.ConvertStringToUserRole(answers.First().Key).Match(role => (UserRole?)role, () => null);
			}

			return OnNext();
		}
	}
}
