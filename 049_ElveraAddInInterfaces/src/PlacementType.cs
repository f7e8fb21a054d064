/*
 * Where a control lives, ribbon or sidebar; Ribbon is the default value.
 */
namespace Elvera.AddIn.Interfaces {
    public enum PlacementType {
        Ribbon, Sidebar
    }
}
