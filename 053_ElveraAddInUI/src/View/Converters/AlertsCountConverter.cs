/*
 * A numeric converter that produces strings, built with null for both base arguments.
 */
namespace Elvera.AddIn.UI.View.Converters
{
    public class AlertsCountConverter: NumericConverter<string>
    {
        public AlertsCountConverter() : base(null, null)
        {
        }
    }
}
