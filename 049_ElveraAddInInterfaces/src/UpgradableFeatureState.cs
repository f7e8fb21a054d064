/*
 * Feature availability states; Enabled is zero, so a default value reads as Enabled.
 */
namespace Elvera.AddIn.Interfaces {
    public enum UpgradableFeatureState {
        Enabled,
        Disabled,
        UpgradeIsNeeded,
        Available,
        Basic,
        Limited,
        PaywalledFeature,
        UpgradableFeature
    }
}
