/*
 * Gathers the popup wrappers for the add-in's tour, sign-in, tone detector and display settings
 * windows behind one dependency.
 */
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;

namespace Elvera.AddIn.Connect.Integration;

public interface IInteractionWindows
{
	WindowPopUpWrapper<ElveraTourWindow> ElveraTour { get; }

	WindowPopUpWrapper<SignInWindow> SignIn { get; }

	WindowPopUpWrapper<UnifiedSignInWindow> UnifiedSignIn { get; }

	WindowPopUpWrapper<ToneDetectorWindow> ToneDetector { get; }

	WindowPopUpWrapper<MultipleDisplaysSettingsWindow> MultipleDisplaysSettings { get; }
}
