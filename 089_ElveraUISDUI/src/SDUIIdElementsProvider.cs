/*
 * Keeps a map from identifier to content control across generated components. Add and Remove each
 * copy the immutable dictionary into a builder, apply every identifier entry from the generation
 * context, and then replace the field. Readers of IdElements therefore see either the old snapshot
 * or the new one. Each entry is keyed by the component's model name plus the identifier, and is
 * tagged with the component's template id.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Elvera.Domain.Models.SDUI;
using Elvera.SDUI.Core;
using Elvera.UI.SDUI.Controls;
using LanguageExt;

namespace Elvera.UI.SDUI
{
    public class SDUIIdElementsProvider
    {
        /// <summary>
        /// The dictionary is never mutated; each change replaces it whole. The first value slot
        /// holds the template id passed to Add, which serves as an ownership tag.
        /// </summary>
        private ImmutableDictionary<(string templateId, string unit), (string modelName, ContentViewStackControl content)>
            _idElements =
                ImmutableDictionary
                    .Create<(string templateId, string unit), (string modelName, ContentViewStackControl content)>();

        /// <summary>
        /// This builds a new dictionary on every read, keyed by identifier alone. If two components
        /// register the same identifier, one of their elements is returned for it.
        /// </summary>
        public IReadOnlyDictionary<string, ContentViewStackControl> IdElements =>
            _idElements
                .Select(x => (x.Key.unit, x.Value.content))
                .GroupBy(x => x.unit)
                .ToDictionary(g => g.Key, g => g.First().content);

        public void Add((string modelName, string templateId) component, SDUIGenerationContext context)
        {
            var builder = _idElements.ToBuilder();
            context.IdElements.Iter(x =>
            {
                var key = (component.modelName, x.Key.Value);
                if (builder.ContainsKey(key))
                {
                    // If the tag matches, the existing control is kept. Adding (m, t1) with c1 and
                    // then with c2 leaves c1, while adding (m, t2) afterwards takes the entry over
                    // with its control.
                    if (builder[key].modelName != component.templateId)
                    {
                        builder[key] = (component.templateId, x.Value);
                    }
                }
                else
                {
                    builder.Add(key, (component.templateId, x.Value));
                }
            });

            _idElements = builder.ToImmutable();
        }

        public void Remove((string modelName, string templateId) component, SDUIGenerationContext context)
        {
            var builder = _idElements.ToBuilder();
            context.IdElements.Iter(x =>
            {
                var key = (component.modelName, x.Key.Value);
                if (builder.ContainsKey(key))
                {
                    // Only the current tag holder deletes the entry. After (m, t2) has taken over,
                    // removing (m, t1) leaves t2's control in place.
                    if (builder[key].modelName == component.templateId)
                    {
                        builder.Remove(key);
                    }
                }
                else
                {
                    builder.Remove(key);
                }
            });

            _idElements = builder.ToImmutable();
        }
    }
}
