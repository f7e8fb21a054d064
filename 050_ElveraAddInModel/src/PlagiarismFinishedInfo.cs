/*
 * Carries the revision a plagiarism check finished for, together with a related revision number.
 */
namespace Elvera.AddIn.Model
{
    public class PlagiarismFinishedInfo
    {
        public PlagiarismFinishedInfo(int revision, int relatedRevision)
        {
            Revision = revision;
            RelatedRevision = relatedRevision;
        }

        public int Revision { get; }
        public int RelatedRevision { get; }
    }
}
