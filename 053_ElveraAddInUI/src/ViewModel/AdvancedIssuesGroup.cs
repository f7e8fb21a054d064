/*
 * Pairs an issue category with its count and splits that count into display text capped at 99,
 * with a separate plus sign when it is exceeded.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    public class AdvancedIssuesGroup
    {
        public string Category { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// For example, a count of 150 gives "99" here and "+" from PlusStr, while a count of 42
        /// gives "42" and an empty PlusStr.
        /// </summary>
        public string CountStr => Count > 99 ? "99" : Count.ToString();
        public string PlusStr => Count > 99 ? "+" : string.Empty;

        public AdvancedIssuesGroup(string category, int count)
        {
            Category = category;
            Count = count;
        }
    }
}
