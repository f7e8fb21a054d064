using System.Collections.Generic;
using System.Windows;

namespace Elvera.Desktop.Core.InProductOnboarding
{
    /// <summary>
    /// An onboarding tip to show: the elements its steps point at (FrameworkElements, by their base
    /// of WindowsBase), by step, and the step it starts on.
    /// </summary>
    public class StepDefinition<TStep> : Dictionary<TStep, DependencyObject>
    {
        public TStep InitialStep { get; set; }
    }
}
