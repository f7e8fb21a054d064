/*
 * Wraps an optional spellchecking model state for display, with a shared Unknown instance whose
 * missing state shows as an ellipsis.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    using Elvera.AddIn.Interfaces;

    public class StatusViewModel : IStatusViewModel
    {
        public static readonly StatusViewModel Unknown = new StatusViewModel(null);

        public SpellcheckingModelState? ModelState { get; private set; }

        public StatusViewModel(SpellcheckingModelState? newStatus)
        {
            this.ModelState = newStatus;
        }

        public override string ToString()
        {
            // A null state, as in Unknown, yields the three-dot placeholder.
            return this.ModelState?.ToString() ?? "...";
        }
    }
}
