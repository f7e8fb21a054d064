/*
 * Mutable value type with public Top and Bottom ints, copied on assignment.
 */
namespace Elvera.AddIn.Interfaces {
    public struct SidebarDimensions {
        public int Top;
        public int Bottom;
    }
}
