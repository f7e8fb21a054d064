using Elvera.Domain.Models.Suggestions;
using LanguageExt;
using View = System.Windows.Controls.ListViewItem;
using static LanguageExt.Prelude;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;

namespace Elvera.UI.Classic.LongForm
{
    public partial class Categories
    {
        public Categories()
        {
            InitializeComponent();
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // Marking right-button presses handled keeps right clicks from changing the list's
            // selection.
            e.Handled = true;
        }

        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.DataContext is LongForm.ViewModels.CategoriesViewModel viewModel)
            {
                Option<OutcomeKind> selectValue;
                if (CategoryList.SelectedValue is LongForm.ViewModels.CategoryViewModel selectedCategoryButtonVm)
                {
                    selectValue = Some(selectedCategoryButtonVm.Category);
                    // Mirrors the list's selection into the view models: exactly the selected
                    // instance, matched by reference, gets IsSelected true.
                    viewModel.Categories.Iter(categoryButtonVm => categoryButtonVm.IsSelected =
                                                  ReferenceEquals(categoryButtonVm, selectedCategoryButtonVm));
                }
                else
                {
                    selectValue = None;
                    viewModel.Categories.Iter(categoryButtonVm => categoryButtonVm.IsSelected = false);
                }

                // Reported on every selection change, including clearing, which sends None.
                viewModel.NotifySelectedCategoryChanged(selectValue);
            }
        }

        private void OnListViewItemPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is LongForm.ViewModels.CategoriesViewModel viewModel)
            {
                if (sender is View listViewItem && listViewItem.Content is LongForm.ViewModels.CategoryViewModel categoryViewModel)
                {
                    // Every left click on an item is reported, whether or not it was already
                    // selected.
                    viewModel.NotifyCategoryClick(categoryViewModel.Category);
                }
            }

            // Fix default ListView selection behavior
            // Disable default MouseLeftButtonDown event handling for ListViewItem, so ListViewItem won't resolve it by itself
            // It will prevent shifting the selection from clicked item (which is very bad for us here)
            // Instead we check if this item was selected, uncheck it and mark e.Handled = true
            if (sender is View item && item.IsSelected)
            {
                // Unselecting the item makes the list raise SelectionChanged, so a click on a
                // selected item yields a click report, then a cleared selection.
                item.IsSelected = false;
                e.Handled = true;
            }
        }
    }
}
