namespace Elvera.UI.Classic.ToneDetector
{
    /// <summary>
    /// The tone detector card.
    /// </summary>
    public partial class EmotionCard
    {
        public EmotionCard()
        {
            InitializeComponent();
        }
    }
}
