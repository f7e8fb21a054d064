/*
 * Records whether the tour opened on first launch or from its button.
 */
namespace Elvera.AddIn.Connect;

public enum TourOpenSource
{
	FirstLaunch,
	TourButton
}
