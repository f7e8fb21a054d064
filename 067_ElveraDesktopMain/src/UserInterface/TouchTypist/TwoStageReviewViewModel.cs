/*
 * View model for the two-stage review, set up entirely through init accessors. Location, Width and
 * Height are computed from FrameInPixels, and their ComputedProperty attributes name it as their
 * source. Header and button texts are read from localized resources. Hotkeys wraps the accept and
 * cancel hotkeys in a collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.Desktop.Main.Properties;
using Elvera.Domain.QuillDelta;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist;

#nullable enable

public class TwoStageReviewViewModel : ViewModelBase
{
    private readonly Rect _frameInPixels;
    private readonly HorizontalAnchoringEdge _horizontalAnchoringEdge;
    private readonly VerticalAnchoringEdge _verticalAnchoringEdge;
    private readonly AccessibilityNotificationHotkey _acceptHotkey;
    private readonly AccessibilityNotificationHotkey _cancelHotkey;
    private readonly string _text;
    private readonly string _applyHotkeyGestureString;
    private readonly IList<TextOperation> _textOperations;
    
    /// <summary>
    /// Init accessors may assign readonly fields, so SetProperty can take the field by ref here;
    /// once construction ends, none of these values can change.
    /// </summary>
    public string Text { get => _text; init => SetProperty(ref _text, value); }

    public string ApplyHotkeyGestureString
    {
        get => _applyHotkeyGestureString;
        init => SetProperty(ref _applyHotkeyGestureString, value);
    }
    
    public IList<TextOperation> TextOperations
    {
        get => _textOperations;
        init => SetProperty(ref _textOperations, value);
    }

    public Rect FrameInPixels { get => _frameInPixels; init => SetProperty(ref _frameInPixels, value); }
    /// <summary>
    /// Example: a frame of (10, 20, 300, 150) gives Location (10, 20), Width 300 and Height 150.
    /// </summary>
    [ComputedProperty(nameof(FrameInPixels))]
    public Point Location => FrameInPixels.Location;

    [ComputedProperty(nameof(FrameInPixels))]
    public double Width => FrameInPixels.Width;

    [ComputedProperty(nameof(FrameInPixels))]
    public double Height => FrameInPixels.Height;

    public HorizontalAnchoringEdge HorizontalAnchoringEdge
    {
        get => _horizontalAnchoringEdge;
        init => SetProperty(ref _horizontalAnchoringEdge, value);
    }

    public VerticalAnchoringEdge VerticalAnchoringEdge
    {
        get => _verticalAnchoringEdge;
        init => SetProperty(ref _verticalAnchoringEdge, value);
    }

    public AccessibilityNotificationHotkey AcceptHotkey
    {
        get => _acceptHotkey;
        init => SetProperty(ref _acceptHotkey, value);
    }

    public AccessibilityNotificationHotkey CancelHotkey
    {
        get => _cancelHotkey;
        init => SetProperty(ref _cancelHotkey, value);
    }

    /// <summary>
    /// Each read builds a new collection holding accept then cancel. Items added to it are lost on
    /// the next read, and every read yields a different instance.
    /// </summary>
    public ObservableCollection<AccessibilityNotificationHotkey> Hotkeys => [AcceptHotkey, CancelHotkey];

    /// <summary>
    /// Auto-implemented, unlike the other settable properties, so assigning it does not go through
    /// SetProperty.
    /// </summary>
    public IEnumerable<AccessibilityTextSegment> HeaderPressHotkeyToApplySegments { get; init; }

    /// <summary>
    /// These resource strings are looked up on every read rather than cached in this class.
    /// </summary>
    public string HeaderQuickFixText => Resources.TouchTypistTwoStageReview_Header_QuickFix;

    public string HeaderQuickFixAutomationName => Resources.TouchTypistTwoStageReview_Header_QuickFix_AutomationName;

    /// <summary>
    /// Inserts ApplyHotkeyGestureString into the localized format string. It is rebuilt on each
    /// read, so it always reflects the stored gesture string.
    /// </summary>
    public string HeaderPressHotkeyToApplyAutomationName =>
        string.Format(Resources.TouchTypistTwoStageReview_Header_PressHotkeyToApply_AutomationName, ApplyHotkeyGestureString);

    public string AcceptButtonText => Resources.TouchTypistTwoStageReview_AcceptButton_Text;

    public string CancelButtonText => Resources.TouchTypistTwoStageReview_CancelButton_Text;

    public string ShowDiffCheckBoxText => Resources.TouchTypistTwoStageReview_ShowDiffCheckBox;
}
