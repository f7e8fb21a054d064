namespace Elvera.Domain.Models.Suggestions
{
    /// <summary>
    /// What the upgrade hints read of a hidden alert: its card layout group and whether it would
    /// be shown to a free user.
    /// </summary>
    public class HiddenAlertFields
    {
        public HiddenAlertFields(string layoutGroup, bool isFree)
        {
            LayoutGroup = layoutGroup;
            IsFree = isFree;
        }

        public string LayoutGroup { get; }

        public bool IsFree { get; }
    }
}
