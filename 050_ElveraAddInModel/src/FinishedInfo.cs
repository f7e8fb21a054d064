/*
 * Pairs a finished-check result from the API data with the revision number it belongs to.
 */
using Elvera.Api.Data;

namespace Elvera.AddIn.Model
{
    public class FinishedInfo
    {
        public FinishedInfo(Finished finished, int revision)
        {
            Finished = finished;
            Revision = revision;
        }

        public Finished Finished { get; }
        public int Revision { get; }
    }
}
