/*
 * Shows the survey's goals step for a role picked earlier, reports its display and completion to
 * the metric tracker, and on next or on any survey answer moves to the personalized plans step,
 * carrying the same role along.
 */
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.UI.Onboarding.Converters;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using System.Collections.Generic;

namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
	public class PersonalizeSurveyGoalsState : State
	{
		private readonly UserRole? _userRole;

		public PersonalizeSurveyGoalsState(OnboardingContext context, UserRole? userRole) : base(context)
		{
			_userRole = userRole;
		}

		public override State? OnStateEnter()
		{
			Context.OnboardingViewModel.SetPersonalizeSurveyGoalsPage(_userRole);
			Context.BusinessMetricTracker.OnboardingPersonalizationSurveyConcernsShow(TrackingConverter.RoleVariantConverter(_userRole));

			return default;
		}

		public override State OnNext()
		{
			return new PersonalizedPlansState(Context, _userRole);
		}

		public override State? OnPersonalizationSurveyAnswer(
			PersonalizationSurveyQuestionKey key,
			IEnumerable<SurveyQuestionOption> answers
		)
		{
			// A null role is reported as the name of UserRole.Other, so a skipped or unrecognized
			// role still sends a role string.
			Context.BusinessMetricTracker.OnboardingPersonalizationSurveyComplete(
				_userRole?.ToString() ?? UserRole.Other.ToString(),
				TrackingConverter.PersonalizationSurveyAnswersToString(answers));

			return OnNext();
		}
	}
}
