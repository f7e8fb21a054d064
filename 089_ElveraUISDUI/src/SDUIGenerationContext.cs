using System.Collections.Generic;
using System.Windows;
using Elvera.SDUI.Core;
using Elvera.UI.SDUI.Controls;
using LanguageExt;

namespace Elvera.UI.SDUI
{
    /// <summary>
    /// What generating one piece of an SDUI document yields: its top element, the elements that
    /// carry an id (each in the view stack that lets the feed swap it), and the elements named for
    /// transitions. A parent merges its children's contexts into its own.
    /// </summary>
    public class SDUIGenerationContext
    {
        private SDUIGenerationContext(
            FrameworkElement element,
            IReadOnlyDictionary<Id, ContentViewStackControl> idElements,
            IReadOnlyDictionary<string, FrameworkElement> namedElements)
        {
            Element = element;
            IdElements = idElements;
            NamedElements = namedElements;
        }

        public FrameworkElement Element { get; }

        public IReadOnlyDictionary<Id, ContentViewStackControl> IdElements { get; }

        public IReadOnlyDictionary<string, FrameworkElement> NamedElements { get; }

        public static Builder GetBuilder() => new Builder();

        public class Builder
        {
            private readonly Dictionary<Id, ContentViewStackControl> _idElements = new Dictionary<Id, ContentViewStackControl>();
            private readonly Dictionary<string, FrameworkElement> _namedElements = new Dictionary<string, FrameworkElement>();
            private FrameworkElement _topElement;

            /// <summary>
            /// Takes over a child's registered elements; a later registration under the same key wins.
            /// </summary>
            public void Add(SDUIGenerationContext context)
            {
                foreach (var pair in context.IdElements)
                {
                    _idElements[pair.Key] = pair.Value;
                }

                foreach (var pair in context.NamedElements)
                {
                    _namedElements[pair.Key] = pair.Value;
                }
            }

            public void SetTopElement(FrameworkElement element, Option<string> knownName)
            {
                _topElement = element;
                knownName.Iter(name => _namedElements[name] = element);
            }

            public SDUIGenerationContext ToContext() =>
                new SDUIGenerationContext(
                    _topElement,
                    new Dictionary<Id, ContentViewStackControl>(_idElements),
                    new Dictionary<string, FrameworkElement>(_namedElements));
        }
    }
}
