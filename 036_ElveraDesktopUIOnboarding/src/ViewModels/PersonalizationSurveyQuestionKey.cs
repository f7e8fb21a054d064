namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	/// <summary>
	/// Unique question key, that helps to distinguish it in models
	/// </summary>
	public enum PersonalizationSurveyQuestionKey
	{
		/// <summary>
		/// Role and WritingConcerns tell the survey questions apart when answers are routed.
		/// </summary>
		Role,
		WritingConcerns
	}
}
