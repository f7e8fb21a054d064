/*
 * Base for the onboarding pages. It keeps the listener, the page name used for reporting and the
 * brand notifier, subscribes OnBrandChanged to brand switches and releases that subscription on
 * Dispose. The Next and Finish commands forward to the listener, and Finish also passes the page
 * name.
 */
using System;
using System.Windows.Input;
using Elvera.Branding;
using Elvera.Common.Reactive.Wrappers;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Disposable;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public abstract class PageOnboardingViewModel : ViewModelBase, IDisposable
    {
        private ICommand _nextCommand;
        private ICommand _finishCommand;
        private readonly DisposeBag _disposeBag = DisposeBag.Empty;

        /// <summary>
        /// The brand subscription is made here in the base constructor, so subclasses only override
        /// OnBrandChanged to refresh their brand-dependent texts.
        /// </summary>
        public PageOnboardingViewModel(IOnboardingViewModelListener listener, string name, IBrandingChangeNotifier brandingChangeNotifier)
        {
            Listener = listener;
            ReportedPageName = name;
            BrandingChangeNotifier = brandingChangeNotifier;
            _disposeBag.Add(brandingChangeNotifier.BrandChanged.SubscribeX(OnBrandChanged));
        }

        /// <summary>
        /// Pages keep the dark close button unless they override this.
        /// </summary>
        public virtual CloseButtonStyle CloseButtonStyle => CloseButtonStyle.Dark;

        public virtual ICommand NextCommand => GetCommand(ref _nextCommand, Next);

        public ICommand FinishCommand => GetCommand(ref _finishCommand, FinishOnboarding);

        protected IOnboardingViewModelListener Listener { get; }

        protected IBrandingChangeNotifier BrandingChangeNotifier { get; }

        protected IBrand Brand => BrandingChangeNotifier.CurrentBrand;

        protected string ReportedPageName { get; }

        public void Dispose() => _disposeBag.Dispose();

        /// <summary>
        /// Empty by default; pages override it to raise notifications for texts built from Brand.
        /// </summary>
        protected virtual void OnBrandChanged(IBrand brand)
        {
        }

        /// <summary>
        /// Both handlers use a null-conditional call, so a page built with a null listener does
        /// nothing on click.
        /// </summary>
        private void FinishOnboarding() => Listener?.OnFinish(ReportedPageName);

        private void Next() => Listener?.OnNext();
    }
}
