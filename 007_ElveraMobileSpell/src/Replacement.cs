/*
 * Holds one suggestion, filled by MobileSpell.check from the native element getters; the
 * constructor copies each argument into the matching public field.
 */
namespace Elvera.MobileSpell
{
    public class Replacement
    {
        /// <summary>
        /// begin and end hold the ints from Replacement_GetBegin and Replacement_GetEnd, unchanged.
        /// </summary>
        public int begin;
        public int end;
        public string replacement;
        public string title;
        public string pname;
        public double confidence;
        public double similarity; // similarity between misspelled word and replacement
        public ReplacementType type;

        public Replacement(int begin, int end, string replacement, string title, string pname, double confidence, double similarity, ReplacementType type)
        {
            this.begin = begin;
            this.end = end;
            this.replacement = replacement;
            this.title = title;
            this.pname = pname;
            this.confidence = confidence;
            this.similarity = similarity;
            this.type = type;
        }
    }
}
