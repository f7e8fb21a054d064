namespace Elvera.AddIn.Interfaces {
    public enum VoxStateType {
        Hidden,
        Visible,
        UpgradeHook
    }    
}
