/*
 * Creates XUnitsSync objects from units and a document provider fixed at construction, plus alerts
 * and a COM scheduler given on each call. Guard null-checks the fixed dependencies, while the
 * per-call ones are passed on unchecked.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Units;
using Elvera.Multitasking;
using Elvera.Batteries;
using Elvera.AddIn.Utils;

namespace Elvera.AddIn.Model.Factory
{
    public class UnitsSyncFactory : IUnitsSyncFactory
    {
        private readonly IXUnits units;
        private readonly IDocumentProvider documentProvider;

        public UnitsSyncFactory(IXUnits units, IDocumentProvider documentProvider)
        {
            this.units = Guard.CheckIfNull(units, nameof(units));
            this.documentProvider = Guard.CheckIfNull(documentProvider, nameof(documentProvider));
        }
        
        public IXUnitsSync CreateUnitsSync(IDocCheckerAlerts alerts, CooperativeCOMScheduler scheduler)
        {
            return new XUnitsSync(this.units, alerts, scheduler, this.documentProvider);
        }
    }
}
