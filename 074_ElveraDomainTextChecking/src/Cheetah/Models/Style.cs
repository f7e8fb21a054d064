using System.Collections.Generic;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// A writing style of the voice settings and the tones offered with it.
    /// </summary>
    public class Style {
        public Style(CheetahToggle button, IEnumerable<CheetahToggle> tones) {
            Button = button;
            Tones = tones;
        }

        public CheetahToggle Button { get; }

        public IEnumerable<CheetahToggle> Tones { get; }
    }
}
