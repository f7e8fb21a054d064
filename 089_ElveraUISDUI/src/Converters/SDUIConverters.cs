using Elvera.SDUI.Core;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.UI.SDUI.Converters
{
    /// <summary>
    /// Turns document values into the ones WPF elements take.
    /// </summary>
    public class SDUIConverters
    {
        /// <summary>
        /// Documents are laid out for a root font size of 16 device-independent pixels per rem.
        /// </summary>
        private const double PixelsPerRem = 16;

        /// <summary>
        /// A missing size sets no limit.
        /// </summary>
        public double RemSizeToDouble(RemSize size) =>
            size == null ? double.PositiveInfinity : size.Value * PixelsPerRem;

        /// <summary>
        /// The element's name, when the document gives one, under which transitions find it.
        /// </summary>
        public Option<string> NameToKnownName(string name) =>
            string.IsNullOrEmpty(name) ? None : Some(name);
    }
}
