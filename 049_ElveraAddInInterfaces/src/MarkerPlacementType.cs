namespace Elvera.AddIn.Interfaces {
    public enum MarkerPlacementType {
        Main, Focus, Both
    }
}
