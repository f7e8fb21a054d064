/*
 * Models a genre selection menu for the ribbon as a tree of titled entries, and offers a
 * ready-made Word menu and a flat Outlook menu. Each entry gets its own tag string when it is
 * created. Leaf entries each carry a Genre, while submenus only group other entries. The
 * constructor flattens the tree once and builds two lookup maps, so the ribbon can turn a control
 * tag back into an entry and a Genre back into its leaf item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Elvera.Api.Data;
using Microsoft.FSharp.Collections;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public class RibbonGenreMenu
    {
        /// <summary>
        /// Base entry of the tree. It holds display text and a tag that the lookups use as a key.
        /// </summary>
        public class MenuItem
        {
            /// <summary>
            /// Shared by every MenuItem instance in the process, so the tags keep counting up
            /// across both static menus and any menu built later.
            /// </summary>
            private static int itemTagCounter = 0;

            public readonly string Title;
            public readonly string Tooltip;
            /// <summary>
            /// Interlocked.Increment makes each instance take a different number even if entries
            /// are built on several threads at once. The invariant culture keeps the digits plain
            /// whatever the user's locale is, so the first entry ever created gets
            /// "genreMenuItem1".
            /// </summary>
            public readonly string Tag = "genreMenuItem" +
                Interlocked.Increment(ref MenuItem.itemTagCounter).ToString(System.Globalization.CultureInfo.InvariantCulture);

            public MenuItem(string title, string tooltip = null)
            {
                this.Title = title;
                this.Tooltip = tooltip;
            }
        }

        /// <summary>
        /// Leaf entry that chooses a genre. Only these entries go into the genre lookup.
        /// </summary>
        public class Item : MenuItem
        {
            public readonly Genre Genre;

            public Item(string title, Genre genreId) :
                this(title, null, genreId)
            { }

            public Item(string title, string tooltip, Genre genreId) :
                base(title, tooltip)
            {
                Genre = genreId;
            }
        }

        public class SubMenu : MenuItem
        {
            /// <summary>
            /// Public and writable, but the lookup maps are filled in the constructor. Changing
            /// this array later has no effect on FindItemByTag or FindItemByGenre.
            /// </summary>
            public MenuItem[] Items;

            public SubMenu(string title, MenuItem[] items) :
                this(title, null, items)
            { }

            public SubMenu(string title, string tooltip, MenuItem[] items) :
                base(title, tooltip)
            {
                Items = items;
            }
        }

        private readonly IDictionary<Genre, Item> genreToItemMap;
        private readonly IDictionary<string, MenuItem> tagToItemMap;
        private readonly MenuItem[] menu;

        public IEnumerable<MenuItem> Menu
        {
            get { return menu; }
        }

        /// <summary>
        /// Top-level "General (default)" entry, followed by six category submenus. Each submenu
        /// opens with its own general leaf.
        /// </summary>
        public static readonly RibbonGenreMenu WordMenu = new RibbonGenreMenu(new MenuItem[]{
            new Item("General (default)", Genre.General),
            new SubMenu("Academic", new MenuItem[]{
                new Item("General academic", Genre.AcademicGeneral),
                new Item("Essay", Genre.AcademicEssay),
                new Item("Report", Genre.AcademicReport),
                new Item("Case study", Genre.AcademicCase),
                new Item("Book/literature review", Genre.AcademicReview),
                new Item("Research proposal", Genre.AcademicProposal),
                new Item("Research results", Genre.AcademicResults),
                new Item("Dissertation", Genre.AcademicDisser),
                new Item("Admission letter", Genre.AcademicLetter)}),
            new SubMenu("Business", new MenuItem[]{
                new Item("General business", Genre.BusinessOther),
                new Item("Business letter", Genre.BusinessLetter),
                new Item("Business email", Genre.BusinessEmail),
                new Item("Report", Genre.BusinessReport),
                new Item("Memo", Genre.BusinessMemo),
                new Item("Proposal", Genre.BusinessProposal),
                new Item("Article/blog post", Genre.BusinessArticle),
                new Item("Ad/website copy", Genre.BusinessAdv),}),
            new SubMenu("Technical", new MenuItem[]{
                new Item("General technical", Genre.TechnicalOther),
                new Item("End-user assistance document", "Various types of technical user manuals", Genre.TechnicalManual),
                new Item("Technical documentation", "Specifications, repair guides, technical articles", Genre.TechnicalDocumentation),
                new Item("Marketing document", "Brochures, product catalogs", Genre.TechnicalMarketing),}),
            new SubMenu("Medical", new MenuItem[]{
                new Item("General medical", Genre.MedicalOther),
                new Item("Regulatory writing", "Clinical study protocols, reports, consent forms", Genre.MedicalRegulatory),
                new Item("Educational writing", "Healthcare marketing literature and presentations", Genre.MedicalEducational),}),
            new SubMenu("Creative", new MenuItem[]{
                new Item("General creative", Genre.CreativeOther),
                new Item("Creative non-fiction", Genre.CreativeNonfiction),
                new Item("Novel", Genre.CreativeNovel),
                new Item("Script", Genre.CreativeScript),
                new Item("Short story", Genre.CreativeStory)}),
            new SubMenu("Casual", new MenuItem[]{
                new Item("General casual", Genre.CasualOther),
                new Item("Personal email", Genre.CasualEmail),
                new Item("Personal blog post", Genre.CasualBlog)}),
        });

        /// <summary>
        /// Flat list with no submenus, so every entry here is an Item.
        /// </summary>
        public static readonly RibbonGenreMenu OutlookMenu = new RibbonGenreMenu(new MenuItem[]{
            new Item("General email", Genre.General),
            new Item("Business email", Genre.BusinessEmail),
            new Item("Personal email", Genre.CasualEmail),
        });

        public RibbonGenreMenu(IEnumerable<MenuItem> menu)
        {
            // Copies the caller's sequence into an array, so the sequence is enumerated only once.
            this.menu = menu.ToArray();
            // The tag map covers every node, including submenus, so FindItemByTag can also return
            // a SubMenu.
            this.tagToItemMap = new FSharpMap<string, MenuItem>(WalkMenu(this.menu)
                .Select(x => Tuple.Create(x.Tag, x)));
            // The genre map keeps only Item leaves. If two leaves share a genre, the later one in
            // walk order replaces the earlier one.
            this.genreToItemMap = new FSharpMap<Genre, Item>(WalkMenu(this.menu)
                .Where(x => x is Item).Cast<Item>()
                .Select(x => Tuple.Create(x.Genre, x)));
        }

        /// <summary>
        /// Flattens the tree depth-first, listing each submenu before its own children. For
        /// example, WordMenu yields "General (default)", then "Academic", then "General academic",
        /// and so on.
        /// </summary>
        private static IEnumerable<MenuItem> WalkMenu(IEnumerable<MenuItem> menu)
        {
            return menu.SelectMany(
                x => x is SubMenu
                    ? new[] { x }.Concat(WalkMenu(((SubMenu)x).Items))
                    : new MenuItem[] { x });
        }

        public MenuItem FindItemByTag(string tag)
        {
            MenuItem result;
            // Returns null, not an exception, when no entry carries the tag.
            return tagToItemMap.TryGetValue(tag, out result) ? result : null;
        }

        public Item FindItemByGenre(Genre genre)
        {
            Item result;
            // Returns null when no leaf in this menu has the genre. For example, OutlookMenu has
            // no AcademicEssay item.
            return genreToItemMap.TryGetValue(genre, out result) ? result : null;
        }
    }
}
