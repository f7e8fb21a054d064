using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Elvera.UI.Common.Utils.Commands {
    /// <summary>
    /// Base of view models: change notification that also covers the [ComputedProperty] properties
    /// built on the changed one, and lazily created commands.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged {
        private static readonly ConcurrentDictionary<Type, ILookup<string, string>> _computedByType =
            new ConcurrentDictionary<Type, ILookup<string, string>>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and notifies, unless it equals the stored one.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
            if (EqualityComparer<T>.Default.Equals(field, value)) {
                return false;
            }

            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Raises the change of the property, then of each property computed from it, directly or
        /// through other computed properties, each once.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null) {
            var computed = _computedByType.GetOrAdd(GetType(), FindComputedProperties);
            var notified = new HashSet<string>();
            var pending = new Queue<string>();
            pending.Enqueue(propertyName);
            while (pending.Count > 0) {
                var name = pending.Dequeue();
                if (!notified.Add(name)) {
                    continue;
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
                foreach (var dependent in computed[name]) {
                    pending.Enqueue(dependent);
                }
            }
        }

        /// <summary>
        /// The command stored in the field, created on first use.
        /// </summary>
        protected ICommand GetCommand(ref ICommand command, Action execute) => command ??= new ActionCommand(execute);

        protected ICommand GetCommand(ref ICommand command, Action<object> execute) => command ??= new ActionCommand(execute);

        private static ILookup<string, string> FindComputedProperties(Type type) =>
            type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SelectMany(property => property.GetCustomAttributes<ComputedPropertyAttribute>()
                    .SelectMany(attribute => attribute.DependsOn)
                    .Select(source => (source, computed: property.Name)))
                .ToLookup(pair => pair.source, pair => pair.computed);
    }
}
