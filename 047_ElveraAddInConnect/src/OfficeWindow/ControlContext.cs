/*
 * Wraps a control context object for the IControlContext interface. The constructor rejects null
 * through CheckIfNull, and Create is a shorthand for it.
 */
using Elvera.AddIn.Interfaces.Office;
using Elvera.Batteries;

namespace Elvera.AddIn.Connect.OfficeWindow
{
    public class ControlContext : IControlContext
    {
        /// <inheritdoc />
        public object Origin { get; }
        
        public ControlContext(object controlContext)
        {
            Origin = controlContext.CheckIfNull(nameof(controlContext));
        }

        public static ControlContext Create(object context)
        {
            return new ControlContext(context);
        }
    }
}
