namespace Elvera.UI.Classic.Assistant
{
    /// <summary>
    /// Interaction logic for AssistantHeader.xaml
    /// </summary>
    public partial class AssistantHeader
    {
        public AssistantHeader()
        {
            // Loads the XAML markup; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
