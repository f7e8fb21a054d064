/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace Elvera.Gos.Sdk
{
    public class JSContext
    {
        public JSContext()
        {
        }
    }
}
