/*
 * Records the loading mode chosen at construction, Default when none is given; the mode cannot
 * change afterwards.
 */
namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class LoadingViewModel
    {
        public enum Mode
        {
            Default,
            Plagiarism,
            WritingExpert,
            WritingExpertPostEvaluation
        }

        public LoadingViewModel(Mode mode = Mode.Default)
        {
            LoadingMode = mode;
        }

        public Mode LoadingMode { get; }
    }
}
