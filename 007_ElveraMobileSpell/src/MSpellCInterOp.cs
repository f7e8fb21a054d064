/*
 * Binds each native spell-checker function twice, once from the 64-bit and once from the 32-bit
 * build of mspellcpp.dll. One internal static wrapper per function picks the binding by reading
 * Environment.Is64BitProcess on each call. Configuration and MobileSpell hold the handles these
 * functions return and call only the wrappers. A configuration handle feeds MSpell_Initialize, the
 * resulting engine handle feeds the text, feedback and dictionary calls, and MSpell_CheckText
 * returns a list handle whose elements are read with the Replacement_ getters before the list is
 * destroyed.
 */
using System;
using System.Runtime.InteropServices;

namespace Elvera.MobileSpell
{
    /// <summary>
    /// Holds no state: every member is static, so the only thing that varies between calls is which
    /// of the two DLL files gets used.
    /// </summary>
    class MSpellCInterOp
    {
        #region Dllimports

        /// <summary>
        /// Each import pair shares one EntryPoint and differs only in the DLL path, which gives the
        /// two bindings distinct C# names. P/Invoke resolves a DLL on the first call of a binding,
        /// so a process loads only the build its wrapper selects. No CharSet is set here, so
        /// modelPath goes out as an ANSI char pointer, unlike the CharSet.Auto imports further
        /// down.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Configuration_Create", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr Configuration_Create_x64(string modelPath, bool isEncrypted);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Configuration_Create", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr Configuration_Create_x86(string modelPath, bool isEncrypted);

        /// <summary>
        /// The bool return uses the default four-byte BOOL marshaling, so the native function must
        /// return a 32-bit value where nonzero means true; the bool parameters travel the same way.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Configuration_Set", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool Configuration_Set_x64(IntPtr cfg, string key, string value);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Configuration_Set", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool Configuration_Set_x86(IntPtr cfg, string key, string value);

        /// <summary>
        /// Configuration's finalizer calls this through its wrapper and ignores the returned value.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Configuration_Destroy", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool Configuration_Destroy_x64(IntPtr cfg);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Configuration_Destroy", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool Configuration_Destroy_x86(IntPtr cfg);

        /// <summary>
        /// Returns the engine handle that every MSpell_ binding below takes as its first argument.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_Initialize", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr MSpell_Initialize_x64(IntPtr cfg);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_Initialize", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr MSpell_Initialize_x86(IntPtr cfg);

        /// <summary>
        /// Releases the engine handle; MobileSpell's finalizer calls it only when the handle is not
        /// IntPtr.Zero.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_Destroy", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_Destroy_x64(IntPtr mspell);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_Destroy", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_Destroy_x86(IntPtr mspell);

        /// <summary>
        /// CharSet.Auto marshals text as UTF-16 on Windows, so the native side receives a wide
        /// string. position is passed as a 32-bit int, and the three include flags travel as
        /// four-byte BOOLs. The returned list handle stays valid until ReplacementList_Destroy is
        /// called on it.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_CheckText", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr MSpell_CheckText_x64(IntPtr mspell,
            string text, int position, bool includeAutocorrect, bool includeCompletion, bool includeSynonyms);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_CheckText", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr MSpell_CheckText_x86(IntPtr mspell,
            string text, int position, bool includeAutocorrect, bool includeCompletion, bool includeSynonyms);

        /// <summary>
        /// Passes one word as a wide string; MobileSpell.addUserDictionary hands this call's result
        /// back to its own caller.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_AddToDictionary", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_AddToDictionary_x64(IntPtr mspell, string word);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_AddToDictionary", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_AddToDictionary_x86(IntPtr mspell, string word);

        /// <summary>
        /// Uses the same wide-string marshaling as MSpell_AddToDictionary;
        /// MobileSpell.removeUserDictionary discards the result.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_RemoveFromDictionary", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_RemoveFromDictionary_x64(IntPtr mspell, string word);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_RemoveFromDictionary", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_RemoveFromDictionary_x86(IntPtr mspell, string word);

        /// <summary>
        /// Takes only the engine handle, so no CharSet is needed; MobileSpell.resetUserDictionary
        /// drops the returned bool.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_ResetDictionary", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_ResetDictionary_x64(IntPtr mspell);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_ResetDictionary", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_ResetDictionary_x86(IntPtr mspell);

        /// <summary>
        /// The word is marshaled as a wide string, and MobileSpell.ignoreCorrection returns the
        /// native BOOL unchanged.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_IgnoreCorrection", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_IgnoreCorrection_x64(IntPtr mspell, string word);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_IgnoreCorrection", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_IgnoreCorrection_x86(IntPtr mspell, string word);

        /// <summary>
        /// Takes three wide strings plus a type code. MobileSpell supplies the code by casting a
        /// FeedbackType to byte, which widens into this int parameter.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_AcceptAutocorrectedWord", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_AcceptAutocorrectedWord_x64(IntPtr mspell, string acceptedWord,
            string originalWord, string context, int type);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_AcceptAutocorrectedWord", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_AcceptAutocorrectedWord_x86(IntPtr mspell, string acceptedWord,
            string originalWord, string context, int type);

        /// <summary>
        /// Same shape as MSpell_AcceptAutocorrectedWord with expectedWord inserted before context.
        /// Arguments must stay in the native order, because P/Invoke maps parameters by position
        /// and not by name.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_IgnoreAutocorrectedWord", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_IgnoreAutocorrectedWord_x64(IntPtr mspell, string ignoredWord,
            string originalWord, string expectedWord, string context, int type);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_IgnoreAutocorrectedWord", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_IgnoreAutocorrectedWord_x86(IntPtr mspell, string ignoredWord,
            string originalWord, string expectedWord, string context, int type);

        /// <summary>
        /// Takes only the engine handle; MobileSpell.resetIgnoredWords calls it and drops the bool.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_ResetIgnoredWords", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_ResetIgnoredWords_x64(IntPtr mspell);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_ResetIgnoredWords", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_ResetIgnoredWords_x86(IntPtr mspell);

        /// <summary>
        /// Takes only the engine handle and returns a BOOL, like the other reset bindings.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "MSpell_ResetCurrentSession", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_ResetCurrentSession_x64(IntPtr mspell);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "MSpell_ResetCurrentSession", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MSpell_ResetCurrentSession_x86(IntPtr mspell);

        /// <summary>
        /// The index is zero-based. MobileSpell.check asks only for indexes below
        /// ReplacementList_GetSize and reads each returned pointer before the list is destroyed.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "ReplacementList_GetElement", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr ReplacementList_GetElement_x64(IntPtr list, int index);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "ReplacementList_GetElement", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr ReplacementList_GetElement_x86(IntPtr list, int index);

        /// <summary>
        /// check calls this again on every loop iteration to get its loop bound.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "ReplacementList_GetSize", CallingConvention = CallingConvention.StdCall)]
        internal static extern int ReplacementList_GetSize_x64(IntPtr list);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "ReplacementList_GetSize", CallingConvention = CallingConvention.StdCall)]
        internal static extern int ReplacementList_GetSize_x86(IntPtr list);

        /// <summary>
        /// Frees a list returned by MSpell_CheckText. check calls it once, after copying every
        /// element into managed Replacement objects, so no element pointer is used after it.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "ReplacementList_Destroy", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool ReplacementList_Destroy_x64(IntPtr list);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "ReplacementList_Destroy", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool ReplacementList_Destroy_x86(IntPtr list);

        /// <summary>
        /// Each int getter reads one field from an element pointer; check copies Begin and End into
        /// Replacement.begin and Replacement.end.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetBegin", CallingConvention = CallingConvention.StdCall)]
        internal static extern int Replacement_GetBegin_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetBegin", CallingConvention = CallingConvention.StdCall)]
        internal static extern int Replacement_GetBegin_x86(IntPtr r);

        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetEnd", CallingConvention = CallingConvention.StdCall)]
        internal static extern int Replacement_GetEnd_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetEnd", CallingConvention = CallingConvention.StdCall)]
        internal static extern int Replacement_GetEnd_x86(IntPtr r);

        /// <summary>
        /// MarshalAs BStr makes the marshaler copy the returned BSTR into a managed string and then
        /// free it with SysFreeString. The native code must therefore allocate the result with
        /// SysAllocString and must not free it itself.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetReplacement", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        internal static extern string Replacement_GetReplacement_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetReplacement", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        internal static extern string Replacement_GetReplacement_x86(IntPtr r);

        /// <summary>
        /// Follows the same BSTR ownership rule as Replacement_GetReplacement; the string ends up
        /// in Replacement.title.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetTitle", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        internal static extern string Replacement_GetTitle_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetTitle", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        internal static extern string Replacement_GetTitle_x86(IntPtr r);

        /// <summary>
        /// Follows the same BSTR handling; the value becomes Replacement.pname.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetPName", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        internal static extern string Replacement_GetPName_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetPName", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        internal static extern string Replacement_GetPName_x86(IntPtr r);

        /// <summary>
        /// A double is blittable, so the value passes through unconverted into
        /// Replacement.confidence.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetConfidence", CallingConvention = CallingConvention.StdCall)]
        internal static extern double Replacement_GetConfidence_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetConfidence", CallingConvention = CallingConvention.StdCall)]
        internal static extern double Replacement_GetConfidence_x86(IntPtr r);

        /// <summary>
        /// The value is copied unconverted into Replacement.similarity.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetSimilarity", CallingConvention = CallingConvention.StdCall)]
        internal static extern double Replacement_GetSimilarity_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetSimilarity", CallingConvention = CallingConvention.StdCall)]
        internal static extern double Replacement_GetSimilarity_x86(IntPtr r);

        /// <summary>
        /// Returns the kind code as a full int, which check narrows to byte before casting it to
        /// ReplacementType.
        /// </summary>
        [DllImport("x64\\mspellcpp.dll", EntryPoint = "Replacement_GetType", CallingConvention = CallingConvention.StdCall)]
        internal static extern int Replacement_GetType_x64(IntPtr r);
        [DllImport("x86\\mspellcpp.dll", EntryPoint = "Replacement_GetType", CallingConvention = CallingConvention.StdCall)]
        internal static extern int Replacement_GetType_x86(IntPtr r);

        #endregion

        /// <summary>
        /// Is64BitProcess is read on every call and only the chosen binding runs, so the other
        /// architecture's DLL is never touched. Loading the x64 build into a 32-bit process would
        /// fail with BadImageFormatException.
        /// </summary>
        internal static IntPtr Configuration_Create(string modelPath, bool isEncrypted)
        {
            return System.Environment.Is64BitProcess ?
 Configuration_Create_x64(modelPath, isEncrypted) : Configuration_Create_x86(modelPath, isEncrypted);
        }

        /// <summary>
        /// key and value are marshaled as ANSI strings, because the two bindings set no CharSet.
        /// </summary>
        internal static bool Configuration_Set(IntPtr cfg, string key, string value)
        {
            return System.Environment.Is64BitProcess ?
  Configuration_Set_x64(cfg, key, value) : Configuration_Set_x86(cfg, key, value);
        }

        internal static bool Configuration_Destroy(IntPtr cfg)
        {
            return System.Environment.Is64BitProcess ?
  Configuration_Destroy_x64(cfg) : Configuration_Destroy_x86(cfg);
        }

        /// <summary>
        /// Called only from MobileSpell's private constructor, which the lock in getMobileSpell
        /// lets run at most once.
        /// </summary>
        internal static IntPtr MSpell_Initialize(IntPtr cfg)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_Initialize_x64(cfg) : MSpell_Initialize_x86(cfg);
        }

        /// <summary>
        /// The bool from either binding is returned, but MobileSpell's finalizer does not read it.
        /// </summary>
        internal static bool MSpell_Destroy(IntPtr mspell)
        {
            return System.Environment.Is64BitProcess ?
  MSpell_Destroy_x64(mspell) : MSpell_Destroy_x86(mspell);
        }

        /// <summary>
        /// Forwards all six arguments in their declared order. The caller owns the returned list
        /// handle until it passes it to ReplacementList_Destroy.
        /// </summary>
        internal static IntPtr MSpell_CheckText(IntPtr mspell, string text, int position, bool includeAutocorrect, bool includeCompletion, bool includeSynonyms)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_CheckText_x64(mspell, text, position, includeAutocorrect, includeCompletion, includeSynonyms) : MSpell_CheckText_x86(mspell, text, position, includeAutocorrect, includeCompletion, includeSynonyms);
        }

        internal static bool MSpell_AddToDictionary(IntPtr mspell, string word)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_AddToDictionary_x64(mspell, word) : MSpell_AddToDictionary_x86(mspell, word);
        }

        internal static bool MSpell_RemoveFromDictionary(IntPtr mspell, string word)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_RemoveFromDictionary_x64(mspell, word) : MSpell_RemoveFromDictionary_x86(mspell, word);
        }

        internal static bool MSpell_ResetDictionary(IntPtr mspell)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_ResetDictionary_x64(mspell) : MSpell_ResetDictionary_x86(mspell);
        }

        internal static bool MSpell_IgnoreCorrection(IntPtr mspell, string word)
        {
            return System.Environment.Is64BitProcess ?
MSpell_IgnoreCorrection_x64(mspell, word) : MSpell_IgnoreCorrection_x86(mspell, word);
        }

        internal static bool MSpell_AcceptAutocorrectedWord(IntPtr mspell, string acceptedWord, string originalWord, string context, int type)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_AcceptAutocorrectedWord_x64(mspell, acceptedWord, originalWord, context, type) : MSpell_AcceptAutocorrectedWord_x86(mspell, acceptedWord, originalWord, context, type);
        }

        internal static bool MSpell_IgnoreAutocorrectedWord(IntPtr mspell, string ignoredWord, string originalWord, string expectedWord, string context, int type)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_IgnoreAutocorrectedWord_x64(mspell, ignoredWord, originalWord, expectedWord, context, type)
                : MSpell_IgnoreAutocorrectedWord_x86(mspell, ignoredWord, originalWord, expectedWord, context, type);
        }

        internal static bool MSpell_ResetIgnoredWords(IntPtr mspell)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_ResetIgnoredWords_x64(mspell) : MSpell_ResetIgnoredWords_x86(mspell);
        }

        internal static bool MSpell_ResetCurrentSession(IntPtr mspell)
        {
            return System.Environment.Is64BitProcess ?
 MSpell_ResetCurrentSession_x64(mspell) : MSpell_ResetCurrentSession_x86(mspell);
        }

        /// <summary>
        /// The index goes to the native side with no range check here; check keeps it between 0 and
        /// size minus 1.
        /// </summary>
        internal static IntPtr ReplacementList_GetElement(IntPtr list, int index)
        {
            return System.Environment.Is64BitProcess ?
 ReplacementList_GetElement_x64(list, index) : ReplacementList_GetElement_x86(list, index);
        }

        /// <summary>
        /// When this returns 0, the loop in check never runs and check returns an empty list.
        /// </summary>
        internal static int ReplacementList_GetSize(IntPtr list)
        {
            return System.Environment.Is64BitProcess ?
 ReplacementList_GetSize_x64(list) : ReplacementList_GetSize_x86(list);
        }

        /// <summary>
        /// Called once per check after the loop, whatever the list size.
        /// </summary>
        internal static bool ReplacementList_Destroy(IntPtr list)
        {
            return System.Environment.Is64BitProcess ?
 ReplacementList_Destroy_x64(list) : ReplacementList_Destroy_x86(list);
        }

        internal static int Replacement_GetBegin(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetBegin_x64(r) : Replacement_GetBegin_x86(r);
        }

        internal static int Replacement_GetEnd(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetEnd_x64(r) : Replacement_GetEnd_x86(r);
        }

        /// <summary>
        /// The marshaler has already converted and freed the BSTR by the time either binding
        /// returns, so this wrapper only passes the managed string on.
        /// </summary>
        internal static string Replacement_GetReplacement(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetReplacement_x64(r) : Replacement_GetReplacement_x86(r);
        }

        internal static string Replacement_GetTitle(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetTitle_x64(r) : Replacement_GetTitle_x86(r);
        }

        internal static string Replacement_GetPName(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetPName_x64(r) : Replacement_GetPName_x86(r);
        }

        internal static double Replacement_GetConfidence(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetConfidence_x64(r) : Replacement_GetConfidence_x86(r);
        }

        internal static double Replacement_GetSimilarity(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetSimilarity_x64(r) : Replacement_GetSimilarity_x86(r);
        }

        /// <summary>
        /// The int is returned as is; narrowing to the enum's byte range happens in
        /// MobileSpell.check.
        /// </summary>
        internal static int Replacement_GetType(IntPtr r)
        {
            return System.Environment.Is64BitProcess ?
 Replacement_GetType_x64(r) : Replacement_GetType_x86(r);
        }
    }
}
