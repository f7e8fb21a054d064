/*
 * Holds the five popup wrappers supplied by the caller and exposes them through
 * IInteractionWindows, so consumers take a single dependency instead of five.
 */
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;
using Elvera.Batteries;

namespace Elvera.AddIn.Connect.Integration;

public class InteractionWindows : IInteractionWindows
{
	public WindowPopUpWrapper<ElveraTourWindow> ElveraTour { get; }

	public WindowPopUpWrapper<SignInWindow> SignIn { get; }

	public WindowPopUpWrapper<UnifiedSignInWindow> UnifiedSignIn { get; }

	public WindowPopUpWrapper<ToneDetectorWindow> ToneDetector { get; }

	public WindowPopUpWrapper<MultipleDisplaysSettingsWindow> MultipleDisplaysSettings { get; }

	/// <summary>
	/// Each argument passes through Guard.CheckIfNull and its return value is stored. The get-only
	/// properties never change after construction.
	/// </summary>
	public InteractionWindows(WindowPopUpWrapper<ElveraTourWindow> elveraTourWindow, WindowPopUpWrapper<SignInWindow> signInWindow, WindowPopUpWrapper<UnifiedSignInWindow> unifiedSignInWindow, WindowPopUpWrapper<ToneDetectorWindow> toneDetectorWindow, WindowPopUpWrapper<MultipleDisplaysSettingsWindow> multipleDisplaysSettingsWindow)
	{
		ElveraTour = Guard.CheckIfNull(elveraTourWindow, "elveraTourWindow");
		SignIn = Guard.CheckIfNull(signInWindow, "signInWindow");
		UnifiedSignIn = Guard.CheckIfNull(unifiedSignInWindow, "unifiedSignInWindow");
		ToneDetector = Guard.CheckIfNull(toneDetectorWindow, "toneDetectorWindow");
		MultipleDisplaysSettings = Guard.CheckIfNull(multipleDisplaysSettingsWindow, "multipleDisplaysSettingsWindow");
	}
}
