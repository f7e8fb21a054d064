/*
 * Exposes the native spell engine through one process-wide object. getMobileSpell builds it from a
 * Configuration on the first call and returns that same object afterwards, ignoring any later
 * configuration. check copies native suggestions into managed Replacement objects and frees the
 * native list. The feedback methods trim the context before forwarding it, and the dictionary and
 * ignore methods forward a single word. The engine handle lives until the finalizer destroys it.
 */
using System.Collections.Generic;

namespace Elvera.MobileSpell
{
    public sealed class MobileSpell
    {
        internal System.IntPtr mspell = System.IntPtr.Zero;

        private static MobileSpell instance = null;
        private static readonly object padlock = new object();

        private MobileSpell(Configuration cfg)
        {
            mspell = MSpellCInterOp.MSpell_Initialize(cfg.cfg);
        }

        ~MobileSpell()
        {
            if (mspell != System.IntPtr.Zero)
            {
                MSpellCInterOp.MSpell_Destroy(mspell);
            }
        }

        public static MobileSpell getMobileSpell(Configuration cfg)
        {
            // Without the lock, two threads could both see null and each initialize a native
            // engine.
            lock(padlock)
            {
                if (instance == null)
                {
                    instance = new MobileSpell(cfg);
                }
                return instance;
            }
            
        }

        public List<Replacement> check(string text, int position, bool includeAutocorrect, bool includeCompletions, bool includeSynonyms)
        {
            System.IntPtr listReplacements = MSpellCInterOp.MSpell_CheckText(mspell, text, position, includeAutocorrect, includeCompletions, includeSynonyms);
            var outlist = new List<Replacement>();
            for (var i = 0; i < MSpellCInterOp.ReplacementList_GetSize(listReplacements); i++)
            {
                System.IntPtr element = MSpellCInterOp.ReplacementList_GetElement(listReplacements, i);
                // The int code is narrowed to byte before the enum cast, so 0, 1 and 2 map to
                // autocorrect, completion and synonym, and 257 would also become completion.
                var r1 = new Replacement(
                    MSpellCInterOp.Replacement_GetBegin(element),
                    MSpellCInterOp.Replacement_GetEnd(element),
                    MSpellCInterOp.Replacement_GetReplacement(element),
                    MSpellCInterOp.Replacement_GetTitle(element),
                    MSpellCInterOp.Replacement_GetPName(element),
                    MSpellCInterOp.Replacement_GetConfidence(element),
                    MSpellCInterOp.Replacement_GetSimilarity(element),
                    (ReplacementType)(byte)MSpellCInterOp.Replacement_GetType(element));
                outlist.Add(r1);
            }

            // Runs after every element's fields are copied, since no element pointer is used
            // afterwards.
            MSpellCInterOp.ReplacementList_Destroy(listReplacements);

            return outlist;
        }

        public void acceptAutocorrectedWord(string acceptedWord, string originalWord, string context, FeedbackType type)
        {
            // A null originalWord or context throws NullReferenceException here. When context is
            // shorter than the original word, nothing can be trimmed, so the feedback is dropped
            // without a native call.
            if (originalWord.Length > context.Length)
            {
                return;
            }
            context = context.Substring(0, context.Length - originalWord.Length);
            // The byte cast widens into the int parameter, so autocorrect sends 0 and completion
            // sends 1.
            MSpellCInterOp.MSpell_AcceptAutocorrectedWord(mspell, acceptedWord, originalWord, context, (byte)type);
        }

        public void ignoreAutocorrectedWord(string ignoredWord, string originalWord, string expectedWord, string context, FeedbackType type)
        {
            // Uses the same null behavior and length guard as acceptAutocorrectedWord.
            if (originalWord.Length > context.Length)
            {
                return;
            }
            // Trims the context exactly as acceptAutocorrectedWord does, keeping context.Length
            // minus originalWord.Length characters.
            context = context.Substring(0, context.Length - originalWord.Length);
            MSpellCInterOp.MSpell_IgnoreAutocorrectedWord(mspell, ignoredWord, originalWord, expectedWord, context, (byte)type);
        }


        public bool ignoreCorrection(string misspelled)
        {
            return MSpellCInterOp.MSpell_IgnoreCorrection(mspell, misspelled);
        }

        public void resetIgnoredWords()
        {
            MSpellCInterOp.MSpell_ResetIgnoredWords(mspell);
        }

        public bool addUserDictionary(string word)
        {
            return MSpellCInterOp.MSpell_AddToDictionary(mspell, word);
        }

        public void removeUserDictionary(string word)
        {
            MSpellCInterOp.MSpell_RemoveFromDictionary(mspell, word);
        }

        public void resetUserDictionary()
        {
            MSpellCInterOp.MSpell_ResetDictionary(mspell);
        }
    }
}
