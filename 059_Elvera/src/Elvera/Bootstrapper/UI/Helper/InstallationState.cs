/*
 * Installation lifecycle states; default value is Initializing, followed by detection, apply and
 * outcome states.
 */
namespace Elvera.Bootstrapper.UI.Helper;

public enum InstallationState
{
	Initializing,
	DetectedAbsent,
	DetectedPresent,
	DetectedNewer,
	Applying,
	Applied,
	Failed
}
