/*
 * Combines bound booleans with logical OR, seeded with false, so no inputs give false.
 */
namespace Elvera.AddIn.UI.View.Converters
{
    public class OrMultiConverter : OperationMultiConverter<bool>
    {
        public OrMultiConverter() :
            base((a, x) =>
                {
                    if (!a && !x) { return false; }
                    return true;
                }, false)
        {
        }
    }
}
