/*
 * Defines timing handles: either Measure alone, or SetMark2 and Measure, the kind IMetric3.Start
 * returns.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IMeasurable
    {
        void Measure();
    }

    public interface IMeasurable2
    {
        void SetMark2();
        void Measure();
    }

    public interface IMetric3
    {
        IMeasurable2 Start();
    }
}
