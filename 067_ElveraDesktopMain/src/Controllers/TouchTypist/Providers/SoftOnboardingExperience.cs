/*
 * Soft-onboarding tooltip modes, with None as the zero default.
 */
namespace Elvera.Desktop.Main.Controllers.TouchTypist.Providers;

public enum SoftOnboardingExperience
{
    None = 0,
    ExtendedTooltipNoCollapse = 1,
    ExtendedTooltipWithCollapse = 2,
    CollapsedTooltip = 3,
}
