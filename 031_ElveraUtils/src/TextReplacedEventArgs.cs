/*
 * Carries a text replacement's result, source, optional operation and interface type as an
 * immutable value, all set once by the constructor.
 */
using LanguageExt;

namespace Elvera.Utils
{
    public readonly struct TextReplacedEventArgs
    {
        public TextReplacedEventArgs(TextReplacementResult result, TextReplacementSource source,
            Option<TextReplacementOperation> operation, string interfaceType)
        {
            this.Result = result;
            this.Source = source;
            this.Operation = operation;
            this.InterfaceType = interfaceType;
        }

        public TextReplacementResult Result { get; }

        public TextReplacementSource Source { get; }

        /// <summary>
        /// A LanguageExt Option, so it can be None; callers match on it instead of checking for
        /// null.
        /// </summary>
        public Option<TextReplacementOperation> Operation { get; }

        public string InterfaceType { get; }
    }
}
