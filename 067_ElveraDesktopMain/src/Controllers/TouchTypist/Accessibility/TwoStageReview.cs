/*
 * Shows a modal review card that previews how a replacement would change a paragraph, and reports
 * whether the user accepted it. Show splits the paragraph into the text before, inside and after
 * the replaced range. It asks the diff generator for the token operations, places the card against
 * the fluid window's bounds, then blocks in ShowDialog until a hotkey or Stop closes the window.
 * Only the accept hotkey sets DialogResult to true, so only that path makes Show return true.
 * After Stop drops the fluid window view model, every later Show returns false without opening
 * anything.
 */
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.TouchTypist;
using Elvera.UI.Classic.AccessibilityNotification;
using Elvera.Common.Data;
using Elvera.Utils.Disposable;
using Elvera.UI.Common.Utils.Commands;
using LanguageExt;
using System;
using System.Windows.Input;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    public class TwoStageReview : DisposableBase, ITwoStageReview
    {
        private readonly IDialogActivationStrategy _dialogActivationStrategy;
        private readonly IKeyboardShortcutProvider _keyboardShortcutProvider;
        private readonly ITwoStageReviewCardPositioner _cardPositioner;
        private readonly ITwoStageReviewDiffGenerator _diffGenerator;
        private readonly IAccessibilityMessageCreator _messageCreator;
        /// <summary>
        /// Held as an Option so Stop can clear it; once it is None, Show returns false.
        /// </summary>
        private Option<IFluidWindowViewModel> _fluidWindowViewModel;
        /// <summary>
        /// The window most recently created by Show. The hotkey commands and Stop read this field
        /// when they run, so they act on the current window rather than one fixed when they were
        /// built.
        /// </summary>
        private Option<TwoStageReviewWindow> _twoStageReviewWindow;

        public TwoStageReview(IDialogActivationStrategy dialogActivationStrategy, IKeyboardShortcutProvider keyboardShortcutProvider, ITwoStageReviewCardPositioner cardPositioner, ITwoStageReviewDiffGenerator diffGenerator, IAccessibilityMessageCreator messageCreator, IFluidWindowViewModel fluidWindowViewModel)
        {
            _dialogActivationStrategy = dialogActivationStrategy;
            _keyboardShortcutProvider = keyboardShortcutProvider;
            _cardPositioner = cardPositioner;
            _diffGenerator = diffGenerator;
            _messageCreator = messageCreator;
            _fluidWindowViewModel = Option<IFluidWindowViewModel>.Some(fluidWindowViewModel);
        }

        public bool Show(string replacementText, string currentParagraphText, Range scopeOfReplacement)
        {
            return _fluidWindowViewModel
                .Map(fluidWindowViewModel =>
                {
                    TwoStageReviewCardPosition cardPosition = _cardPositioner.PositionTwoStageReviewCard(fluidWindowViewModel.Bounds);
                    // Substring throws if the range lies outside the paragraph, and nothing here
                    // catches that.
                    string oldText = currentParagraphText.Substring(scopeOfReplacement.Start, scopeOfReplacement.Length);
                    // The before and after parts are None when the range touches the paragraph's
                    // start or end, so the diff gets no empty Copy for them; a range with Start 0,
                    // for example, has no before part.
                    Option<string> maybeUnchangedTextBefore = scopeOfReplacement.Start > 0
                        ? Option<string>.Some(currentParagraphText.Substring(0, scopeOfReplacement.Start))
                        : Option<string>.None;
                    Option<string> maybeUnchangedTextAfter = scopeOfReplacement.End < currentParagraphText.Length
                        ? Option<string>.Some(currentParagraphText.Substring(scopeOfReplacement.End))
                        : Option<string>.None;
                    var viewModel = new TwoStageReviewViewModel
                    {
                        Text = replacementText,
                        TextOperations = _diffGenerator.GenerateDiff(replacementText, oldText, maybeUnchangedTextBefore, maybeUnchangedTextAfter),
                        HeaderPressHotkeyToApplySegments = _messageCreator.CreatePressHotkeyToApplyHeaderMessage(),
                        ApplyHotkeyGestureString = _keyboardShortcutProvider.TouchTypistApplyShortcut.ToGestureString(),
                        FrameInPixels = cardPosition.CardFrame,
                        HorizontalAnchoringEdge = cardPosition.HorizontalAnchoringEdge,
                        VerticalAnchoringEdge = cardPosition.VerticalAnchoringEdge,
                        AcceptHotkey = new AccessibilityNotificationHotkey
                        {
                            Key = _keyboardShortcutProvider.TouchTypistApplyShortcut.Key,
                            Modifiers = _keyboardShortcutProvider.TouchTypistApplyShortcut.Modifiers,
                            Command = new ActionCommand(_ =>
                            {
                                // Setting DialogResult before Close makes the blocked ShowDialog
                                // below return true.
                                _twoStageReviewWindow.Iter(twoStageReviewWindow =>
                                {
                                    twoStageReviewWindow.DialogResult = true;
                                    twoStageReviewWindow.Close();
                                });
                            })
                        },
                        CancelHotkey = new AccessibilityNotificationHotkey
                        {
                            Key = Key.Escape,
                            Modifiers = ModifierKeys.None,
                            Command = new ActionCommand(_ =>
                            {
                                // Escape closes without setting DialogResult, so Show returns
                                // false.
                                _twoStageReviewWindow.Iter(twoStageReviewWindow =>
                                {
                                    twoStageReviewWindow.Close();
                                });
                            })
                        }
                    };
                    _twoStageReviewWindow = new TwoStageReviewWindow(_dialogActivationStrategy)
                    {
                        ShowActivated = true,
                        DataContext = viewModel
                    };
                    // The field was just set to Some, so the None branch is not reached here. The
                    // nullable ShowDialog result counts as accepted only when it is exactly true.
                    return _twoStageReviewWindow.Match(twoStageReviewWindow => twoStageReviewWindow.ShowDialog() == true, () => false);
                })
                .IfNone(false);
        }

        public void Stop()
        {
            // Closing the window ends a pending ShowDialog without a true result, so a Show in
            // progress returns false.
            _twoStageReviewWindow.Iter(twoStageReviewWindow =>
            {
                twoStageReviewWindow.Close();
            });
            // Nothing sets this back, so the instance stays stopped.
            _fluidWindowViewModel = Option<IFluidWindowViewModel>.None;
        }
    }
}
