namespace Elvera.Utils.Automation.UIAutomation
{
    /// <summary>
    /// Window class names of elements the app recognises.
    /// </summary>
    public static class KnownElementClass
    {
        /// <summary>
        /// The document area of Word, and of classic Outlook's mail editor, which is Word's.
        /// </summary>
        public const string WordAndOutlookClassicDocument = "_WwG";
    }
}
