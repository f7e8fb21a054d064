using System.Globalization;
using System.Resources;

namespace Elvera.Desktop.Main.Properties
{
    /// <summary>
    /// The desktop app's texts, from Resources.resx, in the current UI culture.
    /// </summary>
    public static class Resources
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("Elvera.Desktop.Main.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string TouchTypistTwoStageReview_Header_QuickFix => Get(nameof(TouchTypistTwoStageReview_Header_QuickFix));

        public static string TouchTypistTwoStageReview_Header_QuickFix_AutomationName => Get(nameof(TouchTypistTwoStageReview_Header_QuickFix_AutomationName));

        public static string TouchTypistTwoStageReview_Header_PressHotkeyToApply => Get(nameof(TouchTypistTwoStageReview_Header_PressHotkeyToApply));

        public static string TouchTypistTwoStageReview_Header_PressHotkeyToApply_AutomationName => Get(nameof(TouchTypistTwoStageReview_Header_PressHotkeyToApply_AutomationName));

        public static string TouchTypistTwoStageReview_AcceptButton_Text => Get(nameof(TouchTypistTwoStageReview_AcceptButton_Text));

        public static string TouchTypistTwoStageReview_CancelButton_Text => Get(nameof(TouchTypistTwoStageReview_CancelButton_Text));

        public static string TouchTypistTwoStageReview_ShowDiffCheckBox => Get(nameof(TouchTypistTwoStageReview_ShowDiffCheckBox));

        public static string TouchTypistAccessibility_SuggestionsAvailable => Get(nameof(TouchTypistAccessibility_SuggestionsAvailable));

        public static string TouchTypistAccessibility_HotkeyApplied => Get(nameof(TouchTypistAccessibility_HotkeyApplied));

        public static string TouchTypistAccessibility_RemainingMessages => Get(nameof(TouchTypistAccessibility_RemainingMessages));

        private static string Get(string name) => ResourceManager.GetString(name, Culture);
    }
}
