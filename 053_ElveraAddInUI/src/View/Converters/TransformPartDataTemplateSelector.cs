/*
 * Picks the template for a TransformPartViewModel by testing IsArrow, IsDelete, IsInsert and
 * IsText in that order, so the first true flag wins when several are set. An item with none of
 * these flags set makes SelectTemplate throw.
 */
using Elvera.AddIn.UI.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.Converters
{
    public class TransformPartDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ArrowTemplate { get; set; }
        public DataTemplate DeleteTemplate { get; set; }
        public DataTemplate InsertTemplate { get; set; }
        public DataTemplate TextTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var part = item as TransformPartViewModel;
            if (part.IsArrow) return ArrowTemplate;
            if (part.IsDelete) return DeleteTemplate;
            if (part.IsInsert) return InsertTemplate;
            if (part.IsText) return TextTemplate;
            throw new Exception("Unhandled TransformPartViewModel case");
        }
    }
}
