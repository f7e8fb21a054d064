using System;
using System.Windows;

namespace Elvera.UI.Classic.LongForm.ListItems
{
    /// <summary>
    /// One entry of the long-form feed. Its card is built on first use of Content; Id tells entries
    /// apart in the feed's caches.
    /// </summary>
    public abstract class LongFormListItem
    {
        protected Lazy<FrameworkElement> _lazyContent;

        protected LongFormListItem()
        {
            _lazyContent = new Lazy<FrameworkElement>(CreateContent);
        }

        public abstract string Id { get; }

        public FrameworkElement Content => _lazyContent.Value;

        public abstract void Expand();

        public abstract void Shrink();

        protected abstract FrameworkElement CreateContent();
    }
}
