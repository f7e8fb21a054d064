namespace Elvera.UI.Classic.Assistant
{
    /// <summary>
    /// Interaction logic for AssistantLoading.xaml
    /// </summary>
    public partial class AssistantLoading
    {
        public AssistantLoading()
        {
            // Builds the element tree from the XAML before any named part is used.
            InitializeComponent();
        }
    }
}
