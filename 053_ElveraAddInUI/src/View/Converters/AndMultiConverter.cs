/*
 * Combines every bound boolean with logical AND, starting from true, so an empty value list also
 * gives true.
 */
namespace Elvera.AddIn.UI.View.Converters
{
    public class AndMultiConverter : OperationMultiConverter<bool>
    {
        public AndMultiConverter() :
        base((a, x) =>
                {
                    if (!a || !x) { return false; }
                    return true;
                }, true)
        {
        }
    }
}
