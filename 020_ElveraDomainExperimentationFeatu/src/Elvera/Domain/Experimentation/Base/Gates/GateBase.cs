using Elvera.Domain.Abtesting.Model;

namespace Elvera.Domain.Experimentation.Base.Gates
{
    /// <summary>
    /// A gate by its remote key, on or off for the user.
    /// </summary>
    public abstract class GateBase
    {
        protected GateBase(string gateName)
        {
            GateName = gateName;
        }

        public string GateName { get; }

        public ITreatmentSource TreatmentSource { get; set; }

        public bool IsEnabled => TreatmentSource.IsGateEnabled(GateName);
    }
}
