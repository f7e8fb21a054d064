using Elvera.AddIn.Interfaces.ToneDetector;
using System.Windows;

namespace Elvera.AddIn.UI.Resources.Controls
{
    /// <summary>
    /// Represents the intensity indicator.
    /// </summary>
    public partial class ToneIntensity
    {
        /// <summary>
        /// Identifies the <see cref="Intensity"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntensityProperty = DependencyProperty.Register(
            nameof(Intensity),
            typeof(IntensityValues),
            typeof(ToneIntensity));

        /// <summary>
        /// Initializes a new instance of the <see cref="ToneIntensity"/> class.
        /// </summary>
        public ToneIntensity()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the tone intensity.
        /// </summary>
        public IntensityValues Intensity
        {
            // Registered without metadata, so an unset Intensity reads back as the default value
            // of IntensityValues.
            get => (IntensityValues)this.GetValue(IntensityProperty);
            // Bindings and styles set the dependency property directly without calling this
            // setter, so logic added here would not run.
            set => this.SetValue(IntensityProperty, value);
        }
    }
}
