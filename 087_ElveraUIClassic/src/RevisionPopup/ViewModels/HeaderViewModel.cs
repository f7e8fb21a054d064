/*
 * Holds the header state of a revision popup card: the title, the icon, an options view model, and
 * whether the back, tone detector, plagiarism, beta, performance score and writing expert elements
 * show. The constructor sets most of this from optional arguments. The card icon arrives later
 * through SetIcon, either directly or by an asynchronous logo download that falls back to a
 * default drawing. Button commands only raise events and leave the actions to subscribers. The
 * icon, options and tone detector properties have private setters, so only this class changes
 * them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.UI.Classic.LongForm.ViewModels;
using Elvera.UI.Classic.Options;
using Elvera.UI.Common.Interfaces;
using Elvera.UI.Common.Utils.Assets;
using Elvera.UI.Common.Utils.Commands;
using LanguageExt;
using JetBrains.Annotations;
using LanguageExt.UnsafeValueAccess;
using Action = System.Action;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class HeaderViewModel : ViewModelBase, IHeaderContent
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<HeaderViewModel>();
        
        /// <summary>
        /// Read once from the application resources when the type is initialized, so
        /// Application.Current must exist by then; it is the fallback whenever no card icon or logo
        /// is available.
        /// </summary>
        public static readonly ImageSource DefaultEmotionCardIcon = (ImageSource)Application.Current.Resources["OutcomeStyleGuideDrawing"];
        
        private PerformanceScoreButtonViewModel _performanceScoreButtonViewModel;
        private OptionsViewModel _optionsViewModel;
        private bool _isBackButtonVisible;
        private bool _isIconVisible;
        private bool _isToneDetectorVisible;
        private bool _isPlagiarismVisible;
        private bool _isPlagiarismHeaderVisible;
        private bool _isPerformanceScoreVisible;
        private bool _isBetaBadgeVisible;
        private bool _isWritingExpertVisible;
        private ImageSource _toneDetectorIcon;
        private ImageSource _icon;
        private FrameworkElement _plagiarismHeaderContent;
        
        private ICommand _backCommand;
        private ICommand _toneDetectorCommand;
        private ICommand _plagiarismCommand;
        private ICommand _writingExpertCommand;
        private ICommand _closeAssistantCommand;
        private ICommand _optionsOpenedCommand;

        public event Event BackClicked;

        public event Event ToneDetectorClicked;

        public event Event PlagiarismClicked;

        public event Event WritingExpertClicked;

        public event Event CloseAssistantClicked;

        public event Event OptionsOpened;

        private string _title = string.Empty;

        public ICommand BackCommand => GetCommand(ref _backCommand, BackCommandExecute);

        public ICommand ToneDetectorCommand => GetCommand(ref _toneDetectorCommand, ToneDetectorCommandExecute);

        public ICommand PlagiarismCommand => GetCommand(ref _plagiarismCommand, PlagiarismCommandExecute);

        public ICommand WritingExpertCommand => GetCommand(ref _writingExpertCommand, WritingExpertCommandExecute);

        public ICommand CloseAssistantCommand => GetCommand(ref _closeAssistantCommand, CloseAssistantCommandExecute);

        public ICommand OptionsOpenedCommand => GetCommand(ref _optionsOpenedCommand, OptionsOpenedCommandExecute);

        /// <summary>
        /// Every flag except the icon defaults to hidden. emotionIcon becomes ToneDetectorIcon, not
        /// Icon; only SetIcon fills Icon. A null title is stored as null, not as the empty string
        /// the field starts with.
        /// </summary>
        public HeaderViewModel(OptionsViewModel optionsViewModel,
                               string title = null,
                               bool isBackButtonVisible = false,
                               bool isIconVisible = true,
                               bool isToneDetectorVisible = false,
                               ImageSource emotionIcon = null,
                               bool isPlagiarismVisible = false,
                               bool isBetaBadgeVisible = false,
                               bool isPerformanceScoreVisible = false,
                               bool isWritingExpertVisible = false)
        {
            OptionsViewModel = optionsViewModel;
            Title = title;
            IsBackButtonVisible = isBackButtonVisible;
            IsIconVisible = isIconVisible;
            IsToneDetectorVisible = isToneDetectorVisible;
            ToneDetectorIcon = emotionIcon;
            IsPlagiarismVisible = isPlagiarismVisible;
            IsPerformanceScoreVisible = isPerformanceScoreVisible;
            IsBetaBadgeVisible = isBetaBadgeVisible;
            IsWritingExpertVisible = isWritingExpertVisible;
        }

        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
            }
        }

        [ComputedProperty(nameof(Icon))]
        public bool IsIconVisible
        {
            // True only when the flag is set and an icon exists: with the constructor default of
            // true and no SetIcon call, Icon is null and this returns false.
            get => _isIconVisible && Icon != null;
            private set => SetProperty(ref _isIconVisible, value);
        }
        public ImageSource ToneDetectorIcon
        {
            get => _toneDetectorIcon; 
            private set => SetProperty(ref _toneDetectorIcon, value);
        }
        
        public ImageSource Icon
        {
            get => _icon; 
            private set => SetProperty(ref _icon, value);
        }

        public OptionsViewModel OptionsViewModel
        {
            get => _optionsViewModel; 
            private set => SetProperty(ref _optionsViewModel, value);
        }

        public bool IsBackButtonVisible
        {
            get => _isBackButtonVisible;
            set => SetProperty(ref _isBackButtonVisible, value);
        }

        public bool IsToneDetectorVisible
        {
            get => _isToneDetectorVisible;
            private set => SetProperty(ref _isToneDetectorVisible, value);
        }

        public bool IsPlagiarismVisible
        {
            get => _isPlagiarismVisible;
            set => SetProperty(ref _isPlagiarismVisible, value);
        }

        /// <summary>
        /// The constructor does not set this, so the plagiarism header stays hidden until the
        /// subscriber sets it and PlagiarismHeaderContent.
        /// </summary>
        public bool IsPlagiarismHeaderVisible
        {
            get => _isPlagiarismHeaderVisible;
            set => SetProperty(ref _isPlagiarismHeaderVisible, value);
        }

        public bool IsPerformanceScoreVisible
        {
            get => _isPerformanceScoreVisible;
            set => SetProperty(ref _isPerformanceScoreVisible, value);
        }
        
        public bool IsBetaBadgeVisible
        {
            get => _isBetaBadgeVisible;
            set => SetProperty(ref _isBetaBadgeVisible, value);
        }

        public bool IsWritingExpertVisible
        {
            get => _isWritingExpertVisible;
            set => SetProperty(ref _isWritingExpertVisible, value);
        }
        
        /// <summary>
        /// Null until something assigns it; the constructor never sets it, even when
        /// isPerformanceScoreVisible is true.
        /// </summary>
        [CanBeNull]
        public PerformanceScoreButtonViewModel PerformanceScoreButtonViewModel
        {
            get => _performanceScoreButtonViewModel;
            set => SetProperty(ref _performanceScoreButtonViewModel, value);
        }

        public FrameworkElement PlagiarismHeaderContent
        {
            get => _plagiarismHeaderContent;
            set => SetProperty(ref _plagiarismHeaderContent, value);
        }

        /// <summary>
        /// Uses every constructor default: null title, no back button, icon flag on but no Icon
        /// yet, and all feature buttons hidden.
        /// </summary>
        public static HeaderViewModel ForSpecialCard(OptionsViewModel optionsViewModel) => new(optionsViewModel);

        /// <summary>
        /// The outer Either picks the source. A ready ImageSource becomes Icon at once. An
        /// Option&lt;Uri&gt; either starts a logo download (Some) or falls back to the default icon
        /// (None). Only the download case sets Icon later, asynchronously.
        /// </summary>
        public void SetIcon(EitherUnsafe<ImageSource, Option<Uri>> iconVariant, IAssetManager assetManager)
        {
            iconVariant
                .BiIter(
                    maybeIcon => maybeIcon
                        .BiIter(
                            iconUrl => LoadCompanyLogoIcon(assetManager, iconUrl),
                            () => Icon = DefaultEmotionCardIcon),
                    newIcon => Icon = newIcon);
        }
        
        /// <summary>
        /// Icon keeps its current value until the download task completes; the continuation then
        /// sets Icon from the task's result.
        /// </summary>
        private void LoadCompanyLogoIcon(IAssetManager assetManager, Uri companyLogo)
        {
            assetManager
                .AddImageSourceFromUrlAsTask(companyLogo)
                .ContinueWith(taskResult =>
                {
                    // Reading Result rethrows a failed or cancelled download as an
                    // AggregateException. It is caught here, so the header shows the default icon
                    // and a warning is logged instead.
                    try
                    {
                        Icon = taskResult.Result;
                    }
                    catch (Exception e)
                    {
                        Icon = DefaultEmotionCardIcon;
                        _logger.Warn(e, "Download company logo icon for card title. Fail.");
                    }
                });
        }
        
        /// <summary>
        /// These executors only raise their events; subscribers decide what back, tone detector,
        /// plagiarism, writing expert, close and options do.
        /// </summary>
        private void BackCommandExecute()
        {
            BackClicked?.Invoke();
        }

        private void ToneDetectorCommandExecute()
        {
            ToneDetectorClicked?.Invoke();
        }
        
        private void PlagiarismCommandExecute()
        {
            PlagiarismClicked?.Invoke();
        }
        
        private void WritingExpertCommandExecute()
        {
            WritingExpertClicked?.Invoke();
        }
        
        private void CloseAssistantCommandExecute()
        {
            CloseAssistantClicked?.Invoke();
        }
        
        private void OptionsOpenedCommandExecute()
        {
            OptionsOpened?.Invoke();
        }
    }
}
