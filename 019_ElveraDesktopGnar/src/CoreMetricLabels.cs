namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Label names that the desktop's metrics share.
    /// </summary>
    public static class CoreMetricLabels
    {
        public const string Executable = "Executable";
        public const string Domain = "Domain";
        public const string AssistantUIType = "AssistantUIType";
    }
}
