/*
 * Creates a tone detector from the IXChecker instance supplied by the caller.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;

namespace Elvera.AddIn.Model.Factory
{
    public interface IToneDetectorFactory
    {
        IToneDetector Create(IXChecker checker);
    }
}
