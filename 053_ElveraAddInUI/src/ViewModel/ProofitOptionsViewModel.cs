/*
 * Holds four proofreading option selections and a loading flag for binding. UpdateFromData loads
 * them from a UserInputs record, and ToData packs the current values back into one as F# options.
 * The QuotationType and SpaceType setters act as toggles. UpdateFromData bypasses those setters so
 * that loading a stored value never clears it.
 */
using System;
using Elvera.Api.Data;
using Elvera.Batteries;
using LanguageExt;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    public class ProofitOptionsViewModel : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<bool> isLoading;

        private NativeLanguage nativeLanguage;
        private Dialect dialect;
        private QuotationType quotationType;
        private SpaceType spaceType;

        public ProofitOptionsViewModel(IObservable<bool> isLoadingObservable)
        {
            // ToProperty mirrors each value from the observable into IsLoading and raises change
            // notification for it; it reads false until the first value arrives.
            isLoading = isLoadingObservable.ToProperty(this, x => x.IsLoading, initialValue: false);
        }

        public bool IsLoading => isLoading.Value;

        public NativeLanguage NativeLanguage
        {
            get => nativeLanguage;
            set => this.RaiseAndSetIfChanged(ref nativeLanguage, value);
        }

        public Dialect Dialect
        {
            get => dialect;
            set => this.RaiseAndSetIfChanged(ref dialect, value);
        }

        public QuotationType QuotationType
        {
            get => quotationType;
            // Toggle: assigning the value already selected stores null instead, so choosing the
            // same quotation type twice clears the selection.
            set => this.RaiseAndSetIfChanged(ref quotationType, value == quotationType ? null : value);
        }

        public SpaceType SpaceType
        {
            get => spaceType;
            // Same toggle rule as QuotationType: re-assigning the current value clears it to null.
            set => this.RaiseAndSetIfChanged(ref spaceType, value == spaceType ? null : value);
        }

        public void UpdateFromData(UserInputs userInputs)
        {
            NativeLanguage = userInputs.NativeLanguage?.Value;
            Dialect = userInputs.Dialect?.Value;
            // Writes the field directly, because going through the toggling setter would clear the
            // option whenever the incoming value equals the stored one.
            this.RaiseAndSetIfChanged(ref quotationType, userInputs.QuotationType?.Value, nameof(QuotationType));
            this.RaiseAndSetIfChanged(ref spaceType, userInputs.SpaceType?.Value, nameof(SpaceType));
        }

        public UserInputs ToData() => new UserInputs(NativeLanguage.ToFSharpOption(), Dialect.ToFSharpOption(), QuotationType.ToFSharpOption(), SpaceType.ToFSharpOption());
    }
}
