/*
 * Describes one replacement option on a card: the old and new text with prefix and suffix context,
 * plus emphasis, length and visibility flags for the view. ReplacementAssignments pairs each
 * multirange alert with the alternative to apply. CardViewModel links back to a card, mirroring
 * ICardViewModel.Replacements.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Elvera.AddIn.Interfaces.MultiRangeAlerts;
    using ReactiveUI;
    using System.Windows;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface IReplacementViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        IReadOnlyList<Tuple<IMultirangeAlert, IAlternative>> ReplacementAssignments { get; }
        ICardViewModel CardViewModel { get; }
        string Suffix { get; }
        string Prefix { get; }
        string OldText { get; }
        string NewText { get; }
        string ReplacementLabel { get; }
        Visibility ReplaceableVisibility { get; }
        bool ReplacementIsVisible { get; }
        
        Visibility ArrowVisibility { get; }
        bool OldTextEmphasis { get; }
        bool NewTextEmphasis { get; }
        bool OldTextIsShort { get; }
        
        bool IsRightTransformPartsContainDelete { get; }
    }
}
