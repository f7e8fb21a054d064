/*
 * Lists the muted alert categories of the current document processor, lets each one be toggled,
 * and keeps a running total of the alerts that unmuting would affect. LoadData rebuilds the list.
 * CollectionChanged attaches a PropertyChanged handler to each added item, and every IsMuted
 * change recomputes the total. SubmitMuting sends the names of the unmuted categories back to the
 * processor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using LanguageExt;
using ReactiveUI;
using Elvera.Batteries;

namespace Elvera.AddIn.UI.ViewModel
{
    public class MutedAlertsViewModel : ReactiveObject, IMutedAlertsViewModel
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<MutedAlertsViewModel>();

        private readonly IDocumentSpecificTrackingClient tracking;
        private readonly IObservableProperty<IDocumentProcessor> documentProcessor;

        private int affectingAlertsToUnmuteCount;

        public MutedAlertsViewModel(IObservableProperty<IDocumentProcessor> documentProcessor, IDocumentSpecificTrackingClient trackingClient)
        {
            this.documentProcessor = documentProcessor;
            this.tracking = trackingClient;

            this.MutedAlertList = new ObservableCollection<IMutedAlertOptionViewModel>();
            this.MutedAlertList.CollectionChanged += this.MutedAlertList_CollectionChanged;

            // Reads documentProcessor.Value when the command runs, so the processor that is
            // current when Done is clicked receives the unmuted names as a Seq.
            this.SubmitMuting = ReactiveCommand.Create(() =>
            {
                this.tracking.TrackDisabledSuggestionsWindowDoneButtonClick();
                var unmutedCategories = this.MutedAlertList
                    .Where(mutedCategory => !mutedCategory.IsMuted)
                    .Select(unmutedCategory => unmutedCategory.Name)
                    .ToSeq();

                this.documentProcessor.Value.UnMuteCategories(unmutedCategories);
            });
        }

        public ReactiveCommand SubmitMuting { get; private set; }

        public ObservableCollection<IMutedAlertOptionViewModel> MutedAlertList { get; set; }

        public int AffectingAlertsToUnmuteCount
        {
            get => this.affectingAlertsToUnmuteCount;
            set => this.RaiseAndSetIfChanged(ref this.affectingAlertsToUnmuteCount, value);
        }

        public void LoadData()
        {
            // Items are removed one at a time because each RemoveAt raises a Remove event carrying
            // OldItems, which lets the handler unhook PropertyChanged; Clear would raise a Reset
            // without OldItems.
            while (this.MutedAlertList.Count > 0)
            {
                this.MutedAlertList.RemoveAt(0);
            }

            var mutedOptionsInfo = this.documentProcessor.Value.GetMutedCategoryInfos();
            foreach (var info in mutedOptionsInfo)
            {
                var option = new MutedAlertOptionViewModel(this.tracking)
                {
                    Name = info.Name,
                    Description = info.Description,
                    AlertCount = info.AlertsCount
                };
                this.MutedAlertList.Add(option);
            }

            // Every new option starts muted, so no alerts are affected yet.
            this.AffectingAlertsToUnmuteCount = 0;
        }

        public void TrackWindowClosed()
        {
            this.tracking.TrackDisabledSuggestionsWindowCloseButtonClick();
        }

        private void MutedAlertList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // Items must be MutedAlertOptionViewModel instances, because the foreach casts to
                // that type.
                foreach (MutedAlertOptionViewModel newItem in e.NewItems)
                {
                    newItem.PropertyChanged += this.MutedAlertList_Item_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (MutedAlertOptionViewModel oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= this.MutedAlertList_Item_PropertyChanged;
                }
            }
        }

        private void MutedAlertList_Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IMutedAlertOptionViewModel.IsMuted))
            {
                // Sum of AlertCount over unmuted items, e.g. A(3, unmuted), B(5, muted) and C(2,
                // unmuted) give 5.
                this.AffectingAlertsToUnmuteCount =
                    this.MutedAlertList.Where(a => !a.IsMuted)
                        .Sum(a => a.AlertCount);
            }
        }
    }
}
