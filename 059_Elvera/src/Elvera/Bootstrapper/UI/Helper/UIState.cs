/*
 * Wizard screens in step order, then separate failure and advanced screens.
 */
namespace Elvera.Bootstrapper.UI.Helper;

public enum UIState
{
	Start,
	Step2_SelectFolder,
	Step3_SelectFeachure,
	Step4_InstallProgress,
	Step5_LoggingIn,
	Step6_Finish,
	FailedStep,
	AdvancedStep
}
