/*
 * Vox availability states; Hidden is zero, so an unset value reads as Hidden.
 */
namespace Elvera.AddIn.Interfaces {
    public enum VoxStateType {
        Hidden,
        Visible,
        UpgradeHook,
        Active,
        Inactive,
        EarlyVoxSubscription,
        StyleguideAlerts,
        StyleguideUpgrade
    }    
}
