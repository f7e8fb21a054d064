/*
 * Runs the control's spinner storyboard when the control becomes visible and stops it when hidden,
 * so the animation plays only while shown.
 */
using System.Windows;

namespace Elvera.AddIn.UI.Resources.Controls
{
	/// <summary>
	/// Interaction logic for Spinner.
	/// </summary>
	public partial class Spinner3
	{
		public Spinner3()
		{
			this.InitializeComponent();
		}

        private void Spinner_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var spinnerStoryboard = FindResource("SpinnerStoryboard") as System.Windows.Media.Animation.Storyboard;
            // The as-cast yields null when the resource is not a Storyboard, and the visibility
            // change is then ignored.
            if (spinnerStoryboard is null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                spinnerStoryboard.Begin();
                return;
            }

            spinnerStoryboard.Stop();
        }


    }
}
