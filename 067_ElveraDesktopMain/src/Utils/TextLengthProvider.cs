using System;
using Elvera.Desktop.Main.Domain;

namespace Elvera.Desktop.Main.Utils
{
    public class TextLengthProvider : ITextLengthProvider
    {
        private static readonly char[] _separators = { ' ', '\t', '\r', '\n' };
        private readonly IActiveCheckingContext _activeCheckingContext;

        public TextLengthProvider(IActiveCheckingContext activeCheckingContext)
        {
            _activeCheckingContext = activeCheckingContext;
        }

        public bool HasMultipleWords =>
            (_activeCheckingContext.CurrentText.Value ?? "").Split(_separators, StringSplitOptions.RemoveEmptyEntries).Length > 1;
    }
}
