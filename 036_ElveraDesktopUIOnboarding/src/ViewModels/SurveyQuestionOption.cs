/*
 * Survey option: a fixed Key the pages match on, a display Title, and an IsSelected flag the pages
 * toggle.
 */
namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class SurveyQuestionOption
    {
		public SurveyQuestionOption(string title, string key, bool isSelected = false)
		{
			Title = title;
			Key = key;
			IsSelected = isSelected;
		}

		public string Title { get; set; } 

		public string Key { get; }

		public bool IsSelected { get; set; }
	}
}
