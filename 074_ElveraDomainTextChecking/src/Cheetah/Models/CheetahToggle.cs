namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// A style or tone the voice settings offer, with the picture of its button.
    /// </summary>
    public class CheetahToggle {
        public CheetahToggle(string label, string iconUrl) {
            Label = label;
            IconUrl = iconUrl;
        }

        public string Label { get; }

        public string IconUrl { get; }
    }
}
