using System;

namespace Elvera.UI.Common.Utils.Commands {
    /// <summary>
    /// Marks a property computed from others: ViewModelBase raises its change notification whenever
    /// one of the named properties changes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ComputedPropertyAttribute : Attribute {
        public ComputedPropertyAttribute(params string[] dependsOn) {
            DependsOn = dependsOn;
        }

        public string[] DependsOn { get; }
    }
}
