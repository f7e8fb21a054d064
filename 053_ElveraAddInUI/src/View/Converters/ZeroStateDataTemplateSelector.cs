/*
 * Selects the data template that matches a ZeroState item.
 */
using Elvera.AddIn.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ZeroStateDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ZeroStateEmptyDataTemplate { get; set; }

        public DataTemplate ZeroStateAllFixedDataTemplate { get; set; }

        public DataTemplate ZeroStateNoIssueFoundDataTemplate { get; set; }

        /// <summary>
        /// A null or non-ZeroState item becomes default(ZeroState); any value not named in the
        /// switch, including that default if it is none of the three, falls back to the empty-state
        /// template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container) =>
            (item as ZeroState? ?? default) switch
            {
                ZeroState.Empty => ZeroStateEmptyDataTemplate,
                ZeroState.AllFixed => ZeroStateAllFixedDataTemplate,
                ZeroState.NoIssueFound => ZeroStateNoIssueFoundDataTemplate,
                _ => ZeroStateEmptyDataTemplate
            };
    }
}
