namespace Elvera.AddIn.Interfaces {
    public enum UpgradableFeatureState {
        Enabled,
        Disabled,
        UpgradeIsNeeded
    }
}
