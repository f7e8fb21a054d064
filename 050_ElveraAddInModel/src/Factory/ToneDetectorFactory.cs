/*
 * Creates a new ToneDetector for the given checker. Guard rejects a null checker before
 * construction.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.ToneDetector;
using Elvera.Batteries;

namespace Elvera.AddIn.Model.Factory
{
    public class ToneDetectorFactory : IToneDetectorFactory
    {
        public IToneDetector Create(IXChecker checker)
        {
            Guard.ArgumentNotNull(checker, "checker");
            return new Model.ToneDetector.ToneDetector(checker);
        }
    }
}
