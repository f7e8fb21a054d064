/*
 * Code-behind whose constructor only loads the card's XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvera.UI.Classic.Cheetah
{
    public partial class CheetahVoiceCard
    {
        public CheetahVoiceCard()
        {
            InitializeComponent();
        }
    }
}
