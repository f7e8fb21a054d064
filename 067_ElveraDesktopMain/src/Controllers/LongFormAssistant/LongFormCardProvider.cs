/*
 * Builds the feed card and its expandable view model for a long-form alert, taking one path for
 * text alerts and another for super alerts. The card content is an SDUI card built lazily from the
 * alert's SDUI component and shown in a StackPanel with a YellowFooter under it. SDUI construction
 * errors are reported, and the card is still used. Each path keeps the built SDUI card in a
 * captured Option and forwards the view model's next and previous arrow availability to it.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Elvera.Domain.Models.SDUI;
using Elvera.UI.Classic.LongForm.ViewModels;
using Elvera.UI.Classic.LongForm;
using Elvera.UI.Classic.Controls;
using Elvera.Domain.Models.Suggestions;
using LanguageExt;
using Elvera.Domain.Models.Suggestions.Extensions;
using Elvera.UI.SDUI;
using Elvera.UI.SDUI.SDUICardClasses;

using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.Controllers.LongFormAssistant
{
    class LongFormCardProvider : ILongFormCardProvider
    {
        private readonly ISDUIControlProvider _sduiControlProvider;
        private readonly ISDUIActionsHandler _actionsHandler;
        private readonly ILongFormCardActionHandler _longFormCardActionHandler;

        public LongFormCardProvider(
            ISDUIControlProvider sduiControlProvider,
            ISDUIActionsHandler actionsHandler,
            ILongFormCardActionHandler longFormCardActionHandler)
        {
            _sduiControlProvider = sduiControlProvider;
            _actionsHandler = actionsHandler;
            _longFormCardActionHandler = longFormCardActionHandler;
        }

        public (FrameworkElement frameworkElement, ExpandableCardViewModel viewModel) GetAlertCard(RenderableAlert renderableAlert)
        {
            // Match dispatches on the alert kind: a TextAlert goes to GetTextAlertCard and a
            // SuperAlert goes to GetSuperAlertCard.
            return renderableAlert.Match(
                GetTextAlertCard,
                GetSuperAlertCard);
        }

        /// <summary>
        /// The result is None when there is no SDUI component or when the built card's Content is
        /// not SDUIContent. Callers then turn None into a null element.
        /// </summary>
        private Option<(FrameworkElement, SDUICard)> GetContent(Option<SDUIComponent?> maybeSduiComponent)
        {
            Option<SDUICard> maybeSduiCard = maybeSduiComponent.Map(component =>
            {
                // GetCard returns the card on the Right, or a card with its errors on the Left.
                Either<SDUICardWithErrors, SDUICard> maybeCard = _sduiControlProvider.GetCard(component.Id, component.Root, _actionsHandler);

                // A Right card passes through unchanged. A Left card has its errors reported first
                // and its card is then used anyway, so an error does not hide the card.
                return maybeCard.Match(
                    identity,
                    cardWithErrors =>
                    {
                        ReportSduiConstructionError(cardWithErrors);

                        return cardWithErrors.Card;
                    },
                    null)!;
            });

            var sduiCardAndPanel = maybeSduiCard
                .Bind(sduiCard => sduiCard.Content is SDUIContent sduiContent
                    ? Some((sduiCard, sduiContent.Content))
                    : None);

            // The content goes first and the footer below it. The footer margin is 4 on the left,
            // right and bottom and 0 on top, and its label corners have a radius of 4.
            return sduiCardAndPanel.Map(pair => (new StackPanel
            {
                Children =
                {
                    pair.Item2,
                    new YellowFooter
                    {
                        LabelCornerRadius = new CornerRadius(4),
                        Margin = new Thickness(4, 0, 4, 4)
                    }
                }
            } as FrameworkElement, pair.sduiCard));
        }

        private void ReportSduiConstructionError(SDUICardWithErrors cardWithErrors)
        {
            // One report is sent per error. Each report is tagged with the card's first alert id,
            // or None if it has no ids, and with the CONSTRUCTION report type.
            cardWithErrors.Errors.Iter(error =>
            {
                _actionsHandler.OnErrorReported(cardWithErrors.Card.AlertIds.HeadOrNone(), SDUIDebugReportType.CONSTRUCTION, error.Message);
            });
        }

        private (FrameworkElement, ExpandableCardViewModel) GetTextAlertCard(TextAlert textAlert)
        {
            // Starts as None and is set only inside the Lazy factory. Until the content is first
            // built, arrow availability changes reach no card, because Iter on None does nothing.
            Option<SDUICard> createdCard = None;
            // Content is built only when the view model first reads the Lazy value. If GetContent
            // yields None, the value is null rather than an exception.
            var cardContent = new Lazy<FrameworkElement>(() => GetContent(textAlert.Sdui)
                .Map(pair =>
                {
                    (FrameworkElement frameworkElement, SDUICard sduiCard) = pair;

                    createdCard = sduiCard;

                    return frameworkElement;
                })
                .IfNoneUnsafe(() => null!));

            var viewModel = GetExpandableCardViewModel();

            // The FeedCard gets the view model as its DataContext, and the same view model is
            // returned alongside it.
            return (new FeedCard { DataContext = viewModel }, viewModel);

            ExpandableCardViewModel GetExpandableCardViewModel()
            {
                // Plagiarism is checked first, so a plagiarism alert that is also writing-expert
                // still gets the plagiarism view model. The writing-expert check applies only to
                // outcomes that reach the second case. Everything else gets the suggestion view
                // model.
                switch (textAlert.Fields.Outcome)
                {
                    case OutcomeKind.Plagiarism:
                        return GetPlagiarismViewModel();
                    case OutcomeKind x when textAlert.IsWritingExpert():
                        return GetWritingExpertViewModel();
                    default:
                        return GetSuggestionViewModel();
                }

                ExpandableCardViewModel GetSuggestionViewModel()
                {
                    var suggestionViewModel = new SuggestionViewModel(textAlert, cardContent, _longFormCardActionHandler);
                    // The suggestion view model forwards arrow availability to the created card in
                    // the same way as SetCommonFeedCardBindings does.
                    suggestionViewModel.NextArrowAvailabilityChanged += enabled => createdCard.Iter(card => card.IsNextEnabled = enabled);
                    suggestionViewModel.PreviousArrowAvailabilityChanged += enabled => createdCard.Iter(card => card.IsPreviousEnabled = enabled);

                    return suggestionViewModel;
                }

                ExpandableCardViewModel GetPlagiarismViewModel()
                {
                    var plagiarismViewModel = new PlagiarismViewModel(cardContent, _longFormCardActionHandler);
                    SetCommonFeedCardBindings(plagiarismViewModel);

                    return plagiarismViewModel;
                }

                ExpandableCardViewModel GetWritingExpertViewModel()
                {
                    var writingExpertViewModel = new WritingExpertViewModel(cardContent, _longFormCardActionHandler);
                    SetCommonFeedCardBindings(writingExpertViewModel);

                    return writingExpertViewModel;
                }

                // Forwards next and previous arrow availability from the view model to the SDUI
                // card once it exists.
                void SetCommonFeedCardBindings(ExpandableFeedCardViewModel feedCardViewModel)
                {
                    feedCardViewModel.NextArrowAvailabilityChanged += enabled => createdCard.Iter(card => card.IsNextEnabled = enabled);
                    feedCardViewModel.PreviousArrowAvailabilityChanged += enabled => createdCard.Iter(card => card.IsPreviousEnabled = enabled);
                }
            }
        }

        private (FrameworkElement, ExpandableCardViewModel) GetSuperAlertCard(SuperAlert superAlert)
        {
            // Follows the same deferred pattern as the text alert path. The card is captured when
            // the lazy content is first built.
            Option<SDUICard> createdCard = None;

            var viewModel = new SuperAlertViewModel(superAlert, new Lazy<FrameworkElement>(() =>
                GetContent(superAlert.Sdui)
                    .Map(pair =>
                    {
                        (FrameworkElement frameworkElement, SDUICard sduiCard) = pair;

                        createdCard = sduiCard;

                        return frameworkElement;
                    })
                    .IfNoneUnsafe(() => null!)));

            // Arrow changes raised before the content is built are dropped, because createdCard is
            // still None.
            viewModel.NextArrowAvailabilityChanged += enabled => createdCard.Iter(card => card.IsNextEnabled = enabled);
            viewModel.PreviousArrowAvailabilityChanged += enabled => createdCard.Iter(card => card.IsPreviousEnabled = enabled);

            return (new FeedCard { DataContext = viewModel }, viewModel);
        }
    }
}
