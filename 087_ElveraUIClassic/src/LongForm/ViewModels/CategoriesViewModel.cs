/*
 * Wraps a list of outcome kinds as per-category view models for display. It passes selection and
 * click notifications to subscribers through two events, which code in the same assembly raises
 * through the internal notify methods.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class CategoriesViewModel : ViewModelBase
    {
        private readonly List<OutcomeKind> _categoriesToShow;

        public CategoriesViewModel(List<OutcomeKind> categoriesToShow)
        {
            _categoriesToShow = categoriesToShow;
            // Creates one CategoryViewModel per kind, in the order given, so duplicate kinds give
            // duplicate entries.
            Categories = _categoriesToShow.Select(category => new CategoryViewModel(category)).ToList();
        }
        
        public event Event<LanguageExt.Option<OutcomeKind>> SelectedCategoryChanged;
        
        public event Event<OutcomeKind> CategoryClick;

        public List<CategoryViewModel> Categories { get; }

        internal void NotifySelectedCategoryChanged(LanguageExt.Option<OutcomeKind> maybeSelectedCategory)
        {
            // A None value tells subscribers that no category is selected.
            SelectedCategoryChanged?.Invoke(maybeSelectedCategory);
        }

        internal void NotifyCategoryClick(OutcomeKind selectedCategory)
        {
            CategoryClick?.Invoke(selectedCategory);
        }
    }
}
