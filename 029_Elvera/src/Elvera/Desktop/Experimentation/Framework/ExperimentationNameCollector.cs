/*
 * Reads every readable public instance string property of an object by reflection and appends the
 * distinct values to a list that grows across calls. A value seen twice within one call is logged
 * and reported through DuplicateNameFound with the later property's name. A property whose getter
 * throws is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elvera.Common.Logging;

namespace Elvera.Desktop.Experimentation.Framework
{
    public class ExperimentationNameCollector
    {
        /// <summary>
        /// Experimentation property name, Experimentation name
        /// </summary>
        public event EventHandler<(string propertyName, string experimentationName)> DuplicateNameFound;

        private static readonly ILogger _logger = LoggingManager.GetLogger<ExperimentationNameCollector>();
        private readonly List<string> _names = new List<string>();

        public IReadOnlyList<string> Names => _names;

        /// <summary>
        /// Adds all public string properties from instance
        /// </summary>
        public void CollectFromStringProperties(object instance)
        {
            if (instance == null) return;

            // Duplicates are checked only within this call, so collecting the same object twice
            // adds its names twice. Example: A="x" and B="x" raise the event once with ("B","x"),
            // and "x" is added once.
            var existingNames = new HashSet<string>();
            var stringProperties = instance
                .GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.PropertyType == typeof(string));
            foreach (var property in stringProperties)
            {
                try
                {
                    // An indexed string property throws here because no index arguments are
                    // passed, and it ends up in the catch.
                    var experimentationName = (string)property.GetValue(instance);
                    if (!existingNames.Add(experimentationName))
                    {
                        _logger.Warn("CollectFromStringProperties. Duplicate experimentation name: {Name}", experimentationName);
                        RaiseDuplicateNameFound(property.Name, experimentationName);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "CollectFromStringProperties. Failed to read property value: " + property.Name);
                }
            }
            // The names are added in the set's enumeration order, which isn't promised to match
            // property order. A null value is kept once, like any other value.
            _names.AddRange(existingNames);
        }

        private void RaiseDuplicateNameFound(string propertyName, string experimentationName)
        {
            DuplicateNameFound?.Invoke(this, (propertyName, experimentationName));
        }
    }
}
