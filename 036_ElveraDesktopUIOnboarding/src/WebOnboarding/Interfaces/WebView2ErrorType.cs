/*
 * Failure kinds for WebView2: initialization, location load and process failure.
 */
namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces
{
	public enum WebView2ErrorType
	{
		InitializationError,
		LocationLoadError,
		ProcessFailedError
	}
}
