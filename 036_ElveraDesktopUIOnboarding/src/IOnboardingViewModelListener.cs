/*
 * Receives user actions from the onboarding view model: navigation, account, upgrade, survey
 * answers and opened links.
 */
using Elvera.Desktop.UI.Onboarding.ViewModels;
using System;
using System.Collections.Generic;

namespace Elvera.Desktop.UI.Onboarding
{
	public interface IOnboardingViewModelListener
	{
		void OnNext();

		void OnFinish(string pageName);

		void OnLogIn();

		void OnSignUp();

		void OnStartElvera();

		void OnUpgrade();

		void OnPersonalizationSurveyAnswer(
			PersonalizationSurveyQuestionKey key,
			IEnumerable<SurveyQuestionOption> answers);

		void OnSkipPersonalizationSurvey();

		void OnLinkOpened(Uri uri, string source);
	}
}
