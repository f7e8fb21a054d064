/*
 * Drives a panel for ordering proofreading of the open document. LoadDataCommand counts the
 * document's words, asks the authenticated session for regular and clarity turnaround options plus
 * a price offer, and spreads the chosen list over three fixed slot view models. Clicking a slot
 * toggles SelectedTurnaroundOption, which sets Price and decides whether PlaceOrder may run.
 * PlaceOrder exports the document, creates a job with the word count and price offer id stored by
 * the last load, and on success saves the submitted date. Failures from both commands become
 * resource strings in ErrorMessageFormatted, and the subscriptions made in the constructor live
 * until Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    using Elvera.AddIn.UI.Resources.Properties;

    public class ProofitViewModel : ReactiveObject, IProofitViewModel
    {
        public string CurrencySymbol { get; } = "$";

        public IDocumentSpecificTrackingClient Tracking { get; }

        public ReactiveCommand ClickOnTurnaroudOption { get; }

        public ReactiveCommand<System.Reactive.Unit, IPlaceOrderSuccessResult> PlaceOrder { get; }

        public ReactiveCommand<System.Reactive.Unit, LoadDataCommandResult> LoadDataCommand { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ClearError { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> UpdateBillingInfo { get; }

        public ITurnaroundOptionViewModel TurnaroundOptionBottom { get; }

        public ITurnaroundOptionViewModel TurnaroundOptionMiddle { get; }

        public ITurnaroundOptionViewModel TurnaroundOptionTop { get; }

        /// <summary>
        /// Changing this swaps the slots between the clarity and regular lists through the
        /// subscription in the constructor, which also clears the selection.
        /// </summary>
        public bool IsClarity
        {
            get { return this.isClarity; }
            set { this.RaiseAndSetIfChanged(ref this.isClarity, value); }
        }

        public ProofitOptionsViewModel ProofitOptionsViewModel
        {
            get { return this.proofitOptionsViewModel; }
            set { this.RaiseAndSetIfChanged(ref this.proofitOptionsViewModel, value); }
        }

        /// <summary>
        /// Null means nothing is selected; this value feeds canPlaceOrder, Price and the
        /// selected-type stream given to every slot.
        /// </summary>
        public ITurnaroundOptionViewModel SelectedTurnaroundOption
        {
            get { return this.selectedTurnaroundOption; }
            set { this.RaiseAndSetIfChanged(ref this.selectedTurnaroundOption, value); }
        }

        public string ErrorMessageFormatted
        {
            get { return this.errorMessageFormatted; }
            set { this.RaiseAndSetIfChanged(ref this.errorMessageFormatted, value); }
        }

        /// <summary>
        /// Mirrors PlaceOrder.IsExecuting, delivered on the dispatcher scheduler.
        /// </summary>
        public bool IsPlaceOrderInProgress
        {
            get { return this.isPlaceOrderInProgress.Value; }
        }

        /// <summary>
        /// Price of the selected option, or 0 when nothing is selected.
        /// </summary>
        public double Price
        {
            get { return this.price.Value; }
        }

        /// <summary>
        /// Set to true at once by LoadData, then follows LoadDataCommand.IsExecuting; the same
        /// value is streamed into ProofitOptionsViewModel.
        /// </summary>
        public bool IsLoading
        {
            get { return this.isLoading; }
            set { this.RaiseAndSetIfChanged(ref this.isLoading, value); }
        }

        /// <summary>
        /// True only when the last load failed on the auth session or on the turnaround options
        /// request, not for empty or uncountable documents.
        /// </summary>
        public bool IsConnectionError
        {
            get { return this.isConnectionError; }
            set { this.RaiseAndSetIfChanged(ref this.isConnectionError, value); }
        }

        public bool IsInitializationError
        {
            get { return this.isInitializationError; }
            set { this.RaiseAndSetIfChanged(ref this.isInitializationError, value); }
        }

        /// <summary>
        /// Falls back to Empty when there is no profile; GetCreateJobErrorMessageFormatted reads it
        /// to pick a payment error text.
        /// </summary>
        public PaymentMethodType PaymentMethod => 
            this.addInApplication.UserProfile.Value?.UserProfileData.PaymentMethod ?? PaymentMethodType.Empty;

        private readonly IAddInApplication addInApplication;
        private readonly IDocumentTextExtractor documentTextExtractor;
        private readonly IScheduler dispatcherScheduler;
        private readonly CompositeDisposable subscriptions;

        /// <summary>
        /// Empty string unless the last load returned a price offer; it is sent unchanged with
        /// CreateJob.
        /// </summary>
        private string priceOfferId;
        /// <summary>
        /// Updated only after the turnaround options call returns, so it stays matched to the price
        /// offer of that same call; a failed call keeps the previous count.
        /// </summary>
        private int wordsCount;
        /// <summary>
        /// Both lists are null after any failed load, which leaves all slots empty.
        /// </summary>
        private TurnaroundOptionsList turnaroundOptions;
        private TurnaroundOptionsList clarityTurnaroundOptions;
        private bool isClarity;
        private ProofitOptionsViewModel proofitOptionsViewModel;
        private ITurnaroundOptionViewModel selectedTurnaroundOption;
        private string errorMessageFormatted;
        private readonly ObservableAsPropertyHelper<bool> isPlaceOrderInProgress;
        private readonly ObservableAsPropertyHelper<double> price;
        private bool isLoading;
        private bool isConnectionError;
        private bool isInitializationError;

        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<ProofitViewModel>();

        public ProofitViewModel(
            IAddInApplication addInApplication, 
            IEndpointsApiClient endpointsApi,
            IDocumentSpecificTrackingClient tracking,
            IDocumentTextExtractor documentTextExtractor,
            IObservableProperty<IUserProfile> userProfile,
            IDocumentProofitStorage documentProofitStorage,
            IScheduler dispatcherScheduler,
            IPlatformService platformService)
        {
            this.addInApplication = addInApplication;
            this.Tracking = tracking;
            this.documentTextExtractor = documentTextExtractor;
            this.dispatcherScheduler = dispatcherScheduler;

            // Works as a toggle: clicking the option whose type is already selected clears the
            // selection, any other option becomes selected. Types are compared, not instances, and
            // a null parameter is ignored.
            this.ClickOnTurnaroudOption = ReactiveCommand.Create<TurnaroundOptionViewModel>(parameter =>
            {
                if (parameter == null)
                {
                    return;
                }

                if (Equals(this.SelectedTurnaroundOption?.TurnaroundOptionType, parameter.TurnaroundOptionType))
                {
                    this.SelectedTurnaroundOption = null;
                    this.Tracking.TrackProofitUnselectButtonClick(TurnaroundOptionType.asTracking(parameter.TurnaroundOptionType));
                }
                else
                {
                    this.SelectedTurnaroundOption = parameter;
                    this.Tracking.TrackProofitSelectButtonClick(TurnaroundOptionType.asTracking(parameter.TurnaroundOptionType));
                }
            });

            // Top, middle and bottom slots start with these types and only the bottom one is
            // marked recommended; UpdateTurnaroundOptionsList later fills them by position.
            this.TurnaroundOptionTop = this.GetTurnaroundOptionViewModel(TurnaroundOptionType.ThreeDays);
            this.TurnaroundOptionMiddle = this.GetTurnaroundOptionViewModel(TurnaroundOptionType.TwentyFourHours);
            this.TurnaroundOptionBottom = this.GetTurnaroundOptionViewModel(TurnaroundOptionType.Instant, true);

            // True only while a user profile exists and an option is selected; for example, a
            // logged-in user who toggles the selection off disables PlaceOrder again.
            var canPlaceOrder = Observable.CombineLatest(
                this.addInApplication.UserProfile.Select(x => x != null).ObserveOn(dispatcherScheduler),
                this.WhenAnyValue(x => x.SelectedTurnaroundOption).Select(x => x != null).ObserveOn(dispatcherScheduler),
                (isLoggedIn, optionIsSelected) => isLoggedIn && optionIsSelected).ObserveOn(dispatcherScheduler);

            // Returns null on every failure after setting ErrorMessageFormatted, so subscribers
            // must filter nulls, as the one in the constructor does.
            this.PlaceOrder = ReactiveCommand.CreateFromTask<System.Reactive.Unit, IPlaceOrderSuccessResult>(async (_) =>
            {
                this.log.Debug($"PlaceOrder: {this.SelectedTurnaroundOption}");

                // Tracking happens before any work, so an attempt is recorded even if a later step
                // fails.
                this.Tracking.TrackProofitPlaceOrderButtonClick(
                    TurnaroundOptionType.asTracking(this.SelectedTurnaroundOption?.TurnaroundOptionType),
                    this.isClarity, this.ProofitOptionsViewModel.ToData());

                Tuple<FileInfo, IDisposable> documentFileTuple;
                try
                {
                    // Item1 is the exported file and Item2 releases it; the release happens in the
                    // finally below once CreateJob has run or thrown.
                    documentFileTuple = await this.documentTextExtractor.GetDocumentFile();
                }
                catch (Exception e)
                {
                    this.log.ErrorException("Cannot get document file", e);

                    this.ErrorMessageFormatted = Resources.ProofitMainWindow_Error_CantGetDocFile;
                    return null;
                }

                var authSession = this.addInApplication.SpellcheckingApi.Value?.AuthSession;
                if (authSession == null)
                {
                    this.log.Error("AuthSession is null");

                    this.ErrorMessageFormatted = Resources.ProofitMainWindow_Error_Generic;
                    return null;
                }

                ProofitCreateJob createJob = null;
                try
                {
                    var doxApiCreateJobOptions = new DoxApiCreateJobOptions(
                        this.wordsCount,
                        this.priceOfferId,
                        this.SelectedTurnaroundOption.TurnaroundOptionType,
                        documentFileTuple.Item1,
                        this.ProofitOptionsViewModel.ToData(),
                        this.isClarity);

                    createJob = await authSession.ProofitApi.CreateJob(doxApiCreateJobOptions);
                }
                catch (Exception e)
                {
                    this.log.ErrorException("Cannot create proofit job", e);

                    this.ErrorMessageFormatted = Resources.ProofitMainWindow_Error_Generic;
                    return null;
                }
                finally
                {
                    // Runs whether CreateJob succeeds or throws, so the exported file is released
                    // before the result is inspected.
                    documentFileTuple?.Item2.Dispose();
                }

                // Covers both a null result and a non-success case; the specific message comes
                // from GetCreateJobErrorMessageFormatted.
                if (createJob?.IsSuccess != true)
                {
                    this.log.Error("Cannot create proofit job, result = {0}", createJob?.ToString());

                    this.ErrorMessageFormatted = this.GetCreateJobErrorMessageFormatted(createJob);

                    return null;
                }

                // The cast is valid because IsSuccess was just checked.
                var createJobSuccess = ((ProofitCreateJob.Success)createJob).Item;
                // Username falls back to an empty string when there is no profile; the submitted
                // time is taken in UTC after the job was created.
                return new PlaceOrderSuccessResult(
                    userProfile.Value?.Username ?? string.Empty, 
                    createJobSuccess.DueDate, 
                    DateTime.UtcNow);
            }, canPlaceOrder);

            this.isPlaceOrderInProgress = this.PlaceOrder.IsExecuting.ObserveOn(dispatcherScheduler).ToProperty(this, x => x.IsPlaceOrderInProgress);

            // A null selection maps to a price of 0, so clearing the selection also resets the
            // shown price.
            this.price = this.WhenAnyValue(x => x.SelectedTurnaroundOption)
                .Select(x => x == null ? 0 : x.Price)
                .ObserveOn(dispatcherScheduler)
                .ToProperty(this, x => x.Price);

            // Each failure path calls UpdateTurnaroundOptions with no arguments, which clears the
            // lists, the price offer id, the user inputs and all slots, so options from an earlier
            // load can't stay selectable. The returned enum is turned into flags and a message by
            // a subscription in the constructor.
            this.LoadDataCommand = ReactiveCommand.CreateFromTask<System.Reactive.Unit, LoadDataCommandResult>(async (_) =>
            {
                // Blanks the user inputs before any awaits so the options panel shows no stale
                // values while loading.
                this.ProofitOptionsViewModel.UpdateFromData(new UserInputs(null, null, null, null));

                int wordsCount;
                try
                {
                    wordsCount = await this.documentTextExtractor.GetWordsCount();
                }
                catch (Exception e)
                {
                    this.log.ErrorException("Cannot get words count", e);

                    this.UpdateTurnaroundOptions();

                    return LoadDataCommandResult.ErrorNoWordsCount;
                }

                // Zero or negative counts end the load as ErrorEmptyDocument without calling the
                // API.
                if (wordsCount <= 0)
                {
                    this.log.Error("Empty document");

                    this.UpdateTurnaroundOptions();

                    return LoadDataCommandResult.ErrorEmptyDocument;
                }

                var authSession = this.addInApplication.SpellcheckingApi.Value?.AuthSession;
                if (authSession == null)
                {
                    this.log.Error("AuthSession is null");

                    this.UpdateTurnaroundOptions();
                    return LoadDataCommandResult.ErrorAuthSession;
                }

                try
                {
                    var turnaroundOptions = await authSession.ProofitApi.TurnaroundOptions(wordsCount);
                    this.wordsCount = wordsCount;

                    // Only the Success case carries a payload; any other case gives null and falls
                    // through to the error checks below.
                    var turnaroundOptionsResponse = turnaroundOptions.IsSuccess ? ((ProofitTurnaroundOptions.Success)turnaroundOptions).Item : null;
                    if (turnaroundOptionsResponse != null)
                    {
                        this.UpdateTurnaroundOptions(
                            turnaroundOptionsResponse.Options,
                            turnaroundOptionsResponse.ClarityOptions,
                            turnaroundOptionsResponse.UserInputs,
                            turnaroundOptionsResponse.PriceOfferId);

                        return LoadDataCommandResult.Success;
                    }

                    // Too many attempts gets its own result so the user sees a distinct message
                    // instead of the generic one.
                    if (turnaroundOptions.IsDoxTooManyAttempts)
                    {
                        this.log.Error("TurnaroundOptions returns DoxTooManyAttempts");

                        this.UpdateTurnaroundOptions();
                        return LoadDataCommandResult.ErrorTurnaroundOptionsTooManyAttempts;
                    }

                    this.log.Error("TurnaroundOptions returns general error");

                    this.UpdateTurnaroundOptions();
                    return LoadDataCommandResult.ErrorTurnaroundOptionsGeneral;
                }
                catch (Exception e)
                {
                    this.log.ErrorException("Cannot get turnaround options", e);

                    this.UpdateTurnaroundOptions();
                    return LoadDataCommandResult.ErrorTurnaroundOptionsGeneral;
                }
            });

            this.ClearError = ReactiveCommand.Create(() =>
            {
                this.ErrorMessageFormatted = null;
            });

            // Opens the profile page at its payment method section for the current user. Enabled
            // only when the profile has data and either an active subscription or freemium status;
            // Task.Yield only makes the lambda asynchronous, the URL is opened before it.
            this.UpdateBillingInfo = ReactiveCommand.CreateFromTask(async () =>
            {
                var userProfile1 = userProfile.Value;
                if (userProfile1 != null)
                {
                    platformService.OpenUrlInBrowser(
                        endpointsApi.GetProfileUrl(
                            EditorRedirectParams.PaymentMethod, 
                            userProfile1.UserProfileData?.UserId));
                }

                await Task.Yield();
            }, userProfile.ObserveOn(dispatcherScheduler).Select(up =>
                up != null && up.UserProfileData != null && (up.UserProfileData.HasActiveSubscription || up.UserProfileData.IsFreemium)));

            var isLoading = this.WhenAnyValue(x => x.IsLoading).Select(x => x).ObserveOn(dispatcherScheduler);
            // Created after the commands, which only read it when they run; LoadDataCommand and
            // UpdateTurnaroundOptions dereference it, so it has to be set before LoadData is
            // called.
            this.ProofitOptionsViewModel = new ProofitOptionsViewModel(isLoading);

            // All constructor subscriptions are gathered here so Dispose can end them together.
            this.subscriptions = new CompositeDisposable
            {
                this.LoadDataCommand.IsExecuting.ObserveOn(dispatcherScheduler).Subscribe(isExecuting =>
                {
                    this.IsLoading = isExecuting;
                }),
                
                this.WhenAnyValue(x => x.IsClarity).ObserveOn(dispatcherScheduler).Subscribe(isClarity =>
                {
                    var turnaroundOptions = isClarity ? this.clarityTurnaroundOptions : this.turnaroundOptions;
                    this.UpdateTurnaroundOptionsList(turnaroundOptions);
                }),

                this.LoadDataCommand.ObserveOn(dispatcherScheduler).Subscribe(x =>
                {
                    if (x == LoadDataCommandResult.Success)
                    {
                        this.IsInitializationError = false;
                        this.IsConnectionError = false;

                        this.ErrorMessageFormatted = null;
                    }
                    else
                    {
                        this.IsInitializationError = true;
                        this.IsConnectionError = LoadDataCommandResult.ErrorAuthSession == x ||
                            LoadDataCommandResult.ErrorTurnaroundOptionsTooManyAttempts == x ||
                            LoadDataCommandResult.ErrorTurnaroundOptionsGeneral == x;

                        this.ErrorMessageFormatted = this.GetLoadDataErrorMessageFormatted(x);
                    }
                }),

                this.PlaceOrder.Where(x => x != null).ObserveOn(dispatcherScheduler).Subscribe(x =>
                {
                    documentProofitStorage.SaveProofitSubmittedDate(x.ProofreadSubmittedDate);
                })
            };
        }

        /// <summary>
        /// Passed to each slot as its label source; types not listed here give an empty string.
        /// </summary>
        private string GetDefaultLabel(TurnaroundOptionType turnaroundOptionType)
        {
            if (turnaroundOptionType.IsInstant)
            {
                return Resources.ProofitMainWindow_Right_30m;
            }

            if (turnaroundOptionType.IsThreeHours)
            {
                return Resources.ProofitMainWindow_Right_3h;
            }

            if (turnaroundOptionType.IsSixHours)
            {
                return Resources.ProofitMainWindow_Right_6h;
            }

            if (turnaroundOptionType.IsTwentyFourHours)
            {
                return Resources.ProofitMainWindow_Right_24h;
            }

            if (turnaroundOptionType.IsThreeDays)
            {
                return Resources.ProofitMainWindow_Right_3d;
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins; a null job or an unmatched case
        /// gives the generic text. Payment errors depend on PaymentMethod: PayPal and CreditCard
        /// have their own texts, any other method falls back to generic.
        /// </summary>
        private string GetCreateJobErrorMessageFormatted(ProofitCreateJob createJob)
        {
            if (createJob != null)
            {
                if (createJob.IsDoxTooManyAttempts)
                {
                    return Resources.ProofitMainWindow_Error_TooManyAttempts;
                }

                if (createJob.IsDuplicate)
                {
                    return Resources.ProofitMainWindow_Error_Duplicate;
                }

                if (createJob.IsEmptyDocument)
                {
                    return Resources.ProofitMainWindow_Error_EmptyDocument;
                }

                if (createJob.IsFileIsTooLarge)
                {
                    return Resources.ProofitMainWindow_Error_FileIsTooLarge;
                }

                if (createJob.IsComplexInternalStructure)
                {
                    return Resources.ProofitMainWindow_Error_ComplexInternalStructure;
                }

                if (createJob.IsGenericError)
                {
                    return Resources.ProofitMainWindow_Error_Generic;
                }

                if (createJob.IsPaymentError)
                {
                    if (Equals(this.PaymentMethod, PaymentMethodType.PayPal))
                    {
                        return Resources.ProofitMainWindow_Error_PaymentPayPal;
                    }
                    else if (Equals(this.PaymentMethod, PaymentMethodType.CreditCard))
                    {
                        return Resources.ProofitMainWindow_Error_PaymentCreditCard;
                    }
                    else
                    {
                        return Resources.ProofitMainWindow_Error_Generic;
                    }
                }

                if (createJob.IsProofitError)
                {
                    return Resources.ProofitMainWindow_Error_Generic;
                }

                if (createJob.IsWordCountDiscrepancy)
                {
                    return Resources.ProofitMainWindow_Error_WordCountDescrepancy;
                }
            }

            return Resources.ProofitMainWindow_Error_Generic;
        }

        /// <summary>
        /// Auth session failures and general turnaround option failures share the generic text;
        /// only empty document, uncountable words and too many attempts get specific ones.
        /// </summary>
        private string GetLoadDataErrorMessageFormatted(LoadDataCommandResult loadDataCommandResult)
        {
            if (LoadDataCommandResult.ErrorAuthSession == loadDataCommandResult)
            {
                return Resources.ProofitMainWindow_Error_Generic;
            }

            if (LoadDataCommandResult.ErrorEmptyDocument == loadDataCommandResult)
            {
                return Resources.ProofitMainWindow_Error_EmptyDocument;
            }

            if (LoadDataCommandResult.ErrorNoWordsCount == loadDataCommandResult)
            {
                return Resources.ProofitMainWindow_Error_CantGetWordsCount;
            }

            if (LoadDataCommandResult.ErrorTurnaroundOptionsGeneral == loadDataCommandResult)
            {
                return Resources.ProofitMainWindow_Error_Generic;
            }

            if (LoadDataCommandResult.ErrorTurnaroundOptionsTooManyAttempts == loadDataCommandResult)
            {
                return Resources.ProofitMainWindow_Error_TooManyAttempts;
            }

            return Resources.ProofitMainWindow_Error_Generic;
        }

        /// <summary>
        /// Each slot receives a stream of the selected option's type, null when none, delivered on
        /// the dispatcher, plus the shared click command that toggles the selection.
        /// </summary>
        private TurnaroundOptionViewModel GetTurnaroundOptionViewModel(TurnaroundOptionType tot, bool isRecommended = false)
        {
            return new TurnaroundOptionViewModel(
                this.GetDefaultLabel,
                this.WhenAnyValue(x => x.SelectedTurnaroundOption).Select(x => x?.TurnaroundOptionType).ObserveOn(dispatcherScheduler),
                tot,
                this.ClickOnTurnaroudOption,
                isRecommended);
        }

        /// <summary>
        /// All parameters default to null, so a call without arguments resets the stored lists,
        /// price offer id, user inputs and slots.
        /// </summary>
        private void UpdateTurnaroundOptions(
            TurnaroundOptionsList turnaroundOptionsList = null,
            TurnaroundOptionsList clarityTurnaroundOptionsList = null,
            UserInputs userInputs = null,
            string priceOfferId = null)
        {
            // Stored as an empty string rather than null when no offer was supplied.
            this.priceOfferId = priceOfferId ?? string.Empty;

            this.ProofitOptionsViewModel.UpdateFromData(userInputs ?? new UserInputs(null, null, null, null));

            this.turnaroundOptions = turnaroundOptionsList;
            this.clarityTurnaroundOptions = clarityTurnaroundOptionsList;

            // Reads the isClarity field so the slots match the current mode; the other list stays
            // stored for when the mode flips.
            var listToUpdate = this.isClarity ? this.clarityTurnaroundOptions : this.turnaroundOptions;
            this.UpdateTurnaroundOptionsList(listToUpdate);
        }

        private void UpdateTurnaroundOptionsList(TurnaroundOptionsList turnaroundOptionsList)
        {
            // Every refresh deselects, which also disables PlaceOrder and resets Price to 0.
            this.SelectedTurnaroundOption = null;

            // Options are ordered from the longest turnaround to the shortest, and missing ones
            // are dropped.
            var listToUpdate = new[]
                {
                    turnaroundOptionsList?.ThreeDays?.Value,
                    turnaroundOptionsList?.TwentyFourHours?.Value,
                    turnaroundOptionsList?.SixHours?.Value,
                    turnaroundOptionsList?.ThreeHours?.Value,
                    turnaroundOptionsList?.Instant?.Value,
                }
                .Where(x => x.IsNotNull())
                .ToList();

            // Exactly three present options fill the slots top to bottom in that order; for
            // example ThreeDays, SixHours and Instant put SixHours in the middle slot. Any other
            // count empties all slots, and a warning is logged unless the count is zero.
            if (listToUpdate.Count == 3)
            {
                this.TurnaroundOptionTop.UpdateTurnaroundOption(listToUpdate[0]);
                this.TurnaroundOptionMiddle.UpdateTurnaroundOption(listToUpdate[1]);
                this.TurnaroundOptionBottom.UpdateTurnaroundOption(listToUpdate[2]);
            }
            else
            {
                this.TurnaroundOptionTop.UpdateTurnaroundOption(null);
                this.TurnaroundOptionMiddle.UpdateTurnaroundOption(null);
                this.TurnaroundOptionBottom.UpdateTurnaroundOption(null);

                if (listToUpdate.Count != 0)
                {
                    this.log.Warn($"Invalid turnaround options count detected: '{listToUpdate.Count}' " +
                        $"[{string.Join(", ", listToUpdate.Select(to => to.Label))}]");
                }
            }
        }

        /// <summary>
        /// IsLoading is set before executing so the UI shows loading at once; Subscribe is needed
        /// because the observable returned by Execute does nothing until it is subscribed.
        /// </summary>
        public void LoadData()
        {
            this.IsLoading = true;
            this.SelectedTurnaroundOption = null;

            this.LoadDataCommand.Execute().Subscribe();
        }

        /// <summary>
        /// Ends the subscriptions made in the constructor.
        /// </summary>
        public void Dispose()
        {
            this.subscriptions.Dispose();
        }
    }
}
