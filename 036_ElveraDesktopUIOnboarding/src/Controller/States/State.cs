/*
 * Base for every onboarding step. Each event handler returns the state to switch to, or null to
 * stay put, and every state is built with the same context, which is handed to the next state on
 * each transition.
 */
using Elvera.Desktop.UI.Onboarding.Controller.States;
using System.Collections.Generic;
using Elvera.Utils.StateMachine;
using Elvera.Services.Auth.Data;
using Elvera.Desktop.UI.Onboarding.ViewModels;

namespace Elvera.Desktop.UI.Onboarding.Controller.States
{
	public abstract class State : StateBase<State>
	{
		protected OnboardingContext Context { get; }

		public State(OnboardingContext context)
		{
			Context = context;
		}

		/// <summary>
		/// Abstract and non-nullable, so every step must name its successor.
		/// </summary>
		public abstract State OnNext();

		public virtual State? OnStart()
		{
			return default;
		}

		/// <summary>
		/// Any step ends the flow in FinalState unless it overrides this.
		/// </summary>
		public virtual State OnStop()
		{
			return new FinalState(Context);
		}

		public virtual State? OnIdentityChanged(UserInfo userInfo)
		{
			return default;
		}

		public virtual State? OnPremiumUpgrade(bool isPremium)
		{
			return default;
		}

		public virtual State? OnSkipPersonalizationSurvey()
		{
			return default;
		}

		public virtual State? OnPersonalizationSurveyAnswer(
			PersonalizationSurveyQuestionKey key,
			IEnumerable<SurveyQuestionOption> answers)
		{
			return default;
		}
	}
}
