/*
 * Creates an IXUnitsSync from an alerts collection together with a CooperativeCOMScheduler.
 */
using Elvera.AddIn.Model.Units;
using Elvera.Multitasking;

namespace Elvera.AddIn.Model.Factory
{
    public interface IUnitsSyncFactory
    {
        IXUnitsSync CreateUnitsSync(IDocCheckerAlerts alerts, CooperativeCOMScheduler scheduler);
    }
}
