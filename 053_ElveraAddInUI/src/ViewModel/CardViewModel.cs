/*
 * Presents one alert as a bindable card whose displayed values follow the latest alert pushed
 * through `UpdateAlert`. Almost every display property is a ReactiveUI projection of a single
 * `BehaviorSubject<IAlert>`, so one new alert re-evaluates title, progress, details, explanation,
 * examples and replacements together. A few values are read only once from the alert passed to the
 * constructor. These include the plagiarism/enhancement branch choice, `IsUnknownWord`,
 * `AlertType` and the starting ignored/muted flags. The `Was*` action flags are set from outside,
 * and each change recomputes `IsRevertable`. `Dispose` pushes a null alert, so every projection
 * must tolerate null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Model.MultiRangeAlerts;
using Elvera.AddIn.UI.Properties;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    public class CardViewModel : ReactiveObject, ICardViewModel
    {
        /// <summary>
        /// Assigned only when the constructor sees a `DirectReplace` alert, together with
        /// `highlightedFixedSentence`.
        /// </summary>
        private readonly ObservableAsPropertyHelper<string> fixedSentence;
        private readonly ObservableAsPropertyHelper<string> highlightedFixedSentence;
        private bool isUnknownWord;
        private string cardLayoutMuteCategoryDescripiton;
        /// <summary>
        /// `StripHtml` removes tags before decoding entities. Encoded markup therefore survives as
        /// literal text: "&lt;b&gt;a &amp;amp;lt;i&amp;amp;gt;&lt;/b&gt;" becomes "a
        /// &amp;lt;i&amp;gt;", and "&lt;b&gt;x &amp;amp; y&lt;/b&gt;" becomes "x &amp; y".
        /// </summary>
        private static class CapiUtils
        {
            private static readonly Regex StripHtmlRe = new Regex("<[^>]*>", RegexOptions.CultureInvariant | RegexOptions.Compiled);

            public static string StripHtml(string source)
            {
                //get rid of HTML tags
                return WebUtility.HtmlDecode(StripHtmlRe.Replace(source, string.Empty));
            }
        }

        #region Fields

        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<CardViewModel>();

        /// <summary>
        /// Emits once from `Dispose`, just before it is disposed itself.
        /// </summary>
        private readonly Subject<Unit> isDisposedObservable = new Subject<Unit>();

        private readonly ObservableAsPropertyHelper<bool> isRestored;

        private readonly ObservableAsPropertyHelper<bool> canAddToDictionary;

        private readonly ObservableAsPropertyHelper<bool> canMuteAlert;

        private readonly ObservableAsPropertyHelper<bool> isEnabled;

        private bool isBusy;

        private bool wasReplaced;

        private bool wasIgnored;

        private bool wasMuted;

        private bool isRevertable;

        private bool wasAddedToDictionary;

        private bool isFocused;

        private readonly ObservableAsPropertyHelper<string> title;
        private readonly ObservableAsPropertyHelper<string> details;
        private readonly ObservableAsPropertyHelper<string> examples;
        private readonly ObservableAsPropertyHelper<string> explanation;
        private readonly ObservableAsPropertyHelper<double> progress;
        private readonly ObservableAsPropertyHelper<string> progressMessage;
        private readonly ObservableAsPropertyHelper<bool> isCompleted;
        private readonly ObservableAsPropertyHelper<string> url;
        private readonly ObservableAsPropertyHelper<string> reference;
        /// <summary>
        /// Compared with the combined length of the suggestion's new and old text, not with either
        /// text alone.
        /// </summary>
        private const int ReplacementTooLongThreshold = 50;
        #endregion

        public bool IsClarityAIBeta { get; private set; }

        /// <summary>
        /// `alert` must be non-null because its properties are read directly here. `alertSubject`
        /// has to be created before anything that reads `Alert` or `IsPlagiarism`, since both go
        /// through the subject's current value.
        /// </summary>
        public CardViewModel(IAlert alert, ISubAlert subAlert, IPaidModeViewModel paidModeViewModel, IUserProfile userProfile = null)
        {
            PaidModeViewModel = paidModeViewModel;
            alertSubject = new BehaviorSubject<IAlert>(alert);
            SubAlert = subAlert;

            // Falls back to the category when the alert has no title.
            title = alertSubject.Select(a => a?.Title ?? a?.Category)
                .ToProperty(this, x => x.Title);
            AlertType = alert.AlertType;

            // A snapshot of the first alert's progress, kept while `Progress` follows later
            // updates.
            OriginalProgress = alert.Progress ?? 0;

            IObservable<double> progressObservable = alertSubject.Select(a => (double)(a?.Progress ?? 0));
            progress = progressObservable.ToProperty(this, x => x.Progress);
            isCompleted = alertSubject.Select(a => a?.IsCompleted ?? false)
                .ToProperty(this, x => x.IsCompleted);
            progressMessage = alertSubject.Select(a => a?.ProgressMessage)
                .ToProperty(this, x => x.ProgressMessage);

            // `IsPlagiarism` is evaluated once here, so the choice of projection is fixed by the
            // first alert. Whitespace-only details are turned into null.
            details = (IsPlagiarism ? Observable.Return((string)null) : alertSubject.Select(a => string.IsNullOrWhiteSpace(a?.DetailsHtml) ? null : a.DetailsHtml))
                .ToProperty(this, x => x.Details);

            // Plagiarism cards show the raw details HTML as their explanation. Enhancement cards
            // have none, and all others get the bullet-table transform.
            explanation = (IsPlagiarism
                ? alertSubject.Select(a => a?.DetailsHtml)
                : IsEnhancement
                    ? Observable.Return((string)null)
                    : alertSubject
                        .Select(a => a?.ExplanationHtml)
                        .Select(TransformExplanationHtml)
                ).ToProperty(this, x => x.Explanation);

            url = (IsPlagiarism
                ? alertSubject.Select(a => string.IsNullOrWhiteSpace(a?.Url) ? null : a.Url)
                : Observable.Return((string)null)
            ).ToProperty(this, x => x.Url);

            reference = (IsPlagiarism
                ? alertSubject.Select(a => a?.Reference)
                : Observable.Return((string)null)
            ).ToProperty(this, x => x.Reference);

            // Assigning through the setters (not the fields) also recomputes `IsRevertable`.
            WasIgnored = alert.IsIgnored;
            WasMuted = alert.IsMuting;

            // `sa` is subscribed twice below, and each subscription runs this selector on its own.
            // Every alert therefore builds two separate sets of `ReplacementViewModel`s, and the
            // suggested one is not an element of `Replacements`.
            var sa = alertSubject.Select(a =>
            {
                IReplacementViewModel suggestedReplacement = null;
                IList<IReplacementViewModel> replacements = new List<IReplacementViewModel>();
                var multirangeAlert = (IMultirangeAlert)a;
                // Alternatives on a multirange alert take precedence: the first becomes the
                // suggestion, and all of them, including the first, are listed. Failing that,
                // labels are used. With a null alert, both results stay null and empty.
                if (multirangeAlert != null && multirangeAlert.Alternatives.Any())
                {
                    suggestedReplacement = new ReplacementViewModel(this, multirangeAlert, multirangeAlert.Alternatives.First(), true, null);
                    replacements = multirangeAlert.Alternatives
                        .Select(al => (IReplacementViewModel)new ReplacementViewModel(this, multirangeAlert, al, false, null))
                        .ToArray();
                }
                else if (a != null && a.Labels.Any())
                {
                    (suggestedReplacement, replacements) = AdaptVariants(a.Labels.First(), a);
                }
                return (suggestedReplacement: suggestedReplacement, replacements: replacements);
            });
            sa.Select(pair => pair.suggestedReplacement).Subscribe(x => SuggestedReplacement = x);
            sa.Select(pair => pair.replacements).Subscribe(x => Replacements = new ObservableCollection<IReplacementViewModel>(x));
    
            // Starts as true so the card is enabled before `IsBusy` first reports.
            isEnabled = this.WhenAny(x => x.IsBusy, busy => !busy.Value).ToProperty(this, x => x.IsEnabled, initialValue: true);
            // Read once from the initial alert; later updates do not change it.
            IsUnknownWord = Alert.IsUnknownWord;
            // Follows the restored stream of whichever alert is current. A null alert switches to
            // an empty stream, so the last value stays.
            isRestored = alertSubject.Select(a => a?.IsRestored ?? Observable.Empty<bool>()).Switch()
                .ToProperty(this, x => x.IsRestored);
            // Adding to the dictionary is offered only for an unknown word that has not been added
            // yet and is not restored.
            canAddToDictionary = this.WhenAny(x => x.IsUnknownWord, x => x.WasAddedToDictionary, x => x.IsRestored, (x, y, z) => x.Value && !y.Value && !z.Value).ToProperty(this, x => x.CanAddToDictionary);
            // An absent description becomes an empty string.
            CardLayoutMuteCategoryDescripiton = Alert.CardLayoutMuteCategoryDescripiton.IfNone(string.Empty);

            // `deferSubscription` delays the regex transform until `Examples` is first read.
            examples = alertSubject.Select(a => a == null ? string.Empty : a.ExamplesHtml)
                                  .Select(TransformExamplesHtml)
                                  .ToProperty(this, x => x.Examples, deferSubscription: true);
            // Copies only non-empty string arguments; any other argument does nothing. The yield
            // gives the lambda an await.
            CopyPlagiarismReferenceData = ReactiveCommand.CreateFromTask<object>(async args =>
            {
                if (args is string data && !string.IsNullOrWhiteSpace(data))
                {
                    ClipboardHelper.SetText(data);
                }
                await Task.Yield();
            });

            // A missing user profile means the beta flag is off.
            IsClarityAIBeta = userProfile?.UserFeatures.IsClarityAIBeta ?? false;
            // Short-circuit evaluation means `paidModeViewModel` is read only when a profile
            // exists and has muted alerts enabled. Freemium users never see the mute button.
            var showMuteButton = userProfile?.UserFeatures.IsMutedAlertsEnabled == true && !paidModeViewModel.IsLastUserFreemium;
            // Muting needs both a mute category and its description on the current alert.
            canMuteAlert = (showMuteButton ? alertSubject.Select(a => a != null && a.CardLayoutMuteCategory.IsSome && a.CardLayoutMuteCategoryDescripiton.IsSome) : Observable.Return(false))
                .        ToProperty(this, x => x.CanMuteAlert);

            // Both fixed sentences apply the first alternative to the highlighted text: one as
            // plain text and one as formatted text.
            if (Alert.AlertType == AlertType.DirectReplace)
            {
                fixedSentence = alertSubject.Select(a => a == null ? string.Empty : new AlternativeTextTransformer(((IMultirangeAlert)a).Alternatives.First()).Apply(((IMultirangeAlert)a).HighlightText))
                    .ToProperty(this, x => x.FixedSentence);

                highlightedFixedSentence = alertSubject.Select(a => a == null ? string.Empty : new AlternativeToFormattedTextTransformer(((IMultirangeAlert)a).Alternatives.First()).Apply(((IMultirangeAlert)a).HighlightText))
                    .ToProperty(this, x => x.HighlightedFixedSentence);
            }
        }

        /// <summary>
        /// Matches a span whose class is quoted with single or double quotes, captures its content
        /// lazily, and also consumes trailing whitespace and an optional line break.
        /// </summary>
        private static readonly Regex ExamplesRegex = new Regex($@"<span class=[\\""\\'](?<class>.*?)[\\""\\']>(?<content>.*?)?</span>\s*(<br/>)?", RegexOptions.CultureInvariant | RegexOptions.Compiled);
        /// <summary>
        /// The key runs up to the first colon, and the value is everything after it, including any
        /// leading space.
        /// </summary>
        private static readonly Regex ExampleItemKeyValueRegex = new Regex(@"(?<key>.*?):(?<value>.*)", RegexOptions.CultureInvariant | RegexOptions.Compiled);
        private static readonly Regex ExplanationsRegex = new Regex($@"<li>(?<content>.*?)?</li>\s*(<br/>)?", RegexOptions.CultureInvariant | RegexOptions.Compiled);

        private static string TransformExamplesHtml(string examplesHtml)
        {
            if (string.IsNullOrEmpty(examplesHtml))
            {
                return examplesHtml;
            }

            var result = ExamplesRegex.Replace(examplesHtml, m =>
            {
                var leftColumnCssClass = m.Groups["class"].Value == "green" || m.Groups["class"].Value == "red" ? m.Groups["class"].Value : "grey";

                var matchExampleKeyValue = ExampleItemKeyValueRegex.Match(m.Groups["content"].Value);
                return matchExampleKeyValue.Success
                    ? "<table><colgroup><col style='width:115px;' /><col /></colgroup><tr><td><span class='" + leftColumnCssClass + "'>" + matchExampleKeyValue.Groups["key"].Value + "</span></td><td><span class='italic-examples'>" + matchExampleKeyValue.Groups["value"].Value + "</span></td></tr></table>"
                    : (m.Value);
            });

            // Every non-empty result ends with a span holding a single space.
            return result + "<span>" + " " + "</span>";
        }

        /// <summary>
        /// Converts a bulleted list into a two-column table, with a bullet character in a narrow
        /// first column. For example, "&lt;ul&gt;&lt;li&gt;A&lt;/li&gt;&lt;/ul&gt;" becomes a
        /// colgroup table with the row
        /// "&lt;tr&gt;&lt;td&gt;&amp;#8226;&lt;/td&gt;&lt;td&gt;A&lt;/td&gt;&lt;/tr&gt;". Null
        /// input gives an empty string, and any exception is logged and also gives an empty string.
        /// </summary>
        private string TransformExplanationHtml(string htmlInit)
        {
            try
            {
                string html = htmlInit ?? string.Empty;

                html = html.Replace("<h2>", "");
                html = html.Replace("</h2>", "");
                // This order matters: "<br/>\n<ul>" must first collapse to "<br/><ul>" so the
                // break before a list is dropped. That in turn must happen before "<ul>" is
                // rewritten to a table.
                html = html.Replace("<br/>\n", "<br/>");
                html = html.Replace("<br/><ul>", "<ul>");
                html = html.Replace("<ul>", "<table><colgroup><col style='width:15px;' /><col /></colgroup>");
                html = html.Replace("</ul>", "</table>");

                var result = ExplanationsRegex.Replace(html, m =>
                {
                    var content = m.Groups["content"].Value;
                    return "<tr><td>&#8226;</td><td>" + content + "</td></tr>";
                });

                return result;
            }
            catch (Exception e)
            {
                log.DebugException("Faild to transform Explanation html '" + htmlInit + "': ", e);
                return string.Empty;
            }
        }

        public bool IsUnknownWord
        {
            get { return isUnknownWord; }
            set { this.RaiseAndSetIfChanged(ref isUnknownWord, value); }
        }

        public string CardLayoutMuteCategoryDescripiton
        {
            get { return cardLayoutMuteCategoryDescripiton; }
            set { this.RaiseAndSetIfChanged(ref cardLayoutMuteCategoryDescripiton, value); }
        }

        public bool IsRestored
        {
            get { return isRestored.Value; }
        }

        public bool CanAddToDictionary
        {
            get { return canAddToDictionary.Value; }
        }

        public bool CanMuteAlert
        {
            get { return canMuteAlert.Value; }
        }

        public IPaidModeViewModel PaidModeViewModel { get; private set; }

        public bool IsEnabled
        {
            get { return isEnabled.Value; }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set { this.RaiseAndSetIfChanged(ref isBusy, value); }
        }

        /// <summary>
        /// The early return skips recomputing when nothing changed. This setter and the other three
        /// action-flag setters below all share this pattern.
        /// </summary>
        public bool WasReplaced
        {
            get { return wasReplaced; }
            set
            {
                if (wasReplaced == value) return;
                this.RaiseAndSetIfChanged(ref wasReplaced, value);
                IsRevertable = CalculateRevertable();
            }
        }

        public bool WasIgnored
        {
            get { return wasIgnored; }
            set
            {
                if (wasIgnored == value) return;
                this.RaiseAndSetIfChanged(ref wasIgnored, value);
                IsRevertable = CalculateRevertable();
            }
        }

        public bool WasMuted
        {
            get { return wasMuted; }
            set
            {
                if (wasMuted == value) return;
                this.RaiseAndSetIfChanged(ref wasMuted, value);
                IsRevertable = CalculateRevertable();
            }
        }

        /// <summary>
        /// True while any of the replaced, ignored, muted or added-to-dictionary flags is set.
        /// </summary>
        public bool IsRevertable
        {
            get { return isRevertable; }
            set { this.RaiseAndSetIfChanged(ref isRevertable, value); }
        }

        public bool WasAddedToDictionary
        {
            get { return wasAddedToDictionary; }
            set
            {
                if (wasAddedToDictionary == value) return;
                this.RaiseAndSetIfChanged(ref wasAddedToDictionary, value);
                IsRevertable = CalculateRevertable();
            }
        }

        public bool IsFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref isFocused, value);
            }
        }

        /// <summary>
        /// Reads the current alert's category. The constructor's projection choices, however, used
        /// the category of the first alert.
        /// </summary>
        public bool IsPlagiarism
        {
            get { return Alert.Category == "Plagiarism"; }
        }

        private bool IsEnhancement
        {
            get { return Alert.Category == "Enhancement"; }
        }

        public string Category
        {
            get { return Alert.Category; }
        }

        public string Title
        {
            get { return title.Value; }
        }

        public string Details
        {
            get { return details.Value; }
        }

        public string Examples
        {
            get { return examples.Value; }
        }

        public string Explanation
        {
            get { return explanation.Value; }
        }

        public AlertType AlertType { get; set; }
        public double OriginalProgress { get; }

        public double Progress
        {
            get { return progress.Value; }
        }

        public string ProgressMessage
        {
            get { return progressMessage.Value; }
        }

        public bool IsCompleted
        {
            get { return isCompleted.Value; }
        }

        public string Url
        {
            get { return url.Value; }
        }

        public string Reference
        {
            get { return reference.Value; }
        }

        public string AlertId
        {
            get { return Alert.AlertId; }
        }

        public string Todo
        {
            get { return Alert.Todo; }
        }

        public string HighlightText
        {
            get { return Alert.HighlightText; }
        }

        public bool IsYellow
        {
            get { return Alert.IsNonCritical; }
        }

        /// <summary>
        /// The header shows a transform only when a suggested replacement exists.
        /// </summary>
        public bool ShowTransformInHeader => SuggestedReplacement != null;

        /// <summary>
        /// Null when there is no suggestion. For example, new text of 30 characters plus old text
        /// of 25 gives 55, which is over 50, so the result is true. A combined 50 gives false.
        /// </summary>
        public bool? IsSuggestedReplacementTooLong => SuggestedReplacement == null
            ? (bool?)null
            : ((SuggestedReplacement.NewText ?? "").Length + (SuggestedReplacement.OldText ?? "").Length) > ReplacementTooLongThreshold;

        /// <summary>
        /// Tags are stripped from the to-do text before it is put into the tooltip format. A blank
        /// to-do uses the generic tooltip.
        /// </summary>
        public string ReplacementTooltip => string.IsNullOrWhiteSpace(Alert.Todo)
            ? Properties.Resources.Card_ReplaceTooltipGeneric
            : string.Format(Properties.Resources.Card_ReplaceTooltip, CapiUtils.StripHtml(Alert.Todo));

        private IReplacementViewModel suggestedReplacement;

        public IReplacementViewModel SuggestedReplacement
        {
            get { return suggestedReplacement; }
            private set { this.RaiseAndSetIfChanged(ref suggestedReplacement, value); }
        }

        private ObservableCollection<IReplacementViewModel> replacements;

        public ObservableCollection<IReplacementViewModel> Replacements
        {
            get { return replacements; }
            private set { this.RaiseAndSetIfChanged(ref replacements, value); }
        }

        private readonly BehaviorSubject<IAlert> alertSubject;

        /// <summary>
        /// The most recent alert pushed through the subject, and null after `Dispose`.
        /// </summary>
        public IAlert Alert
        {
            get { return alertSubject.Value; }
        }

        public IObservable<Unit> IsDisposedObservable
        {
            get { return isDisposedObservable; }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Positions the card at the sub-alert's top when there is one, otherwise at the alert's
        /// top.
        /// </summary>
        public double RelatedTextPositionY
        {
            get
            {
                return SubAlert?.Top ?? Alert.Top;
            }
        }

        public ISubAlert SubAlert { get; internal set; }

        public string FixedSentence
        {
            get { return fixedSentence.Value; }
        }

        public string HighlightedFixedSentence
        {
            get { return highlightedFixedSentence.Value; }
        }

        /// <summary>
        /// Every subject-based projection, including the rebuilt replacements, re-evaluates for the
        /// new alert.
        /// </summary>
        public void UpdateAlert(IAlert alert)
        {
            alertSubject.OnNext(alert);
        }

        public int CardYInScreen { get; set; }

        public double CardTop { get; set; }

        public ReactiveCommand CopyPlagiarismReferenceData { get; }

        public override string ToString()
        {
            return $"<CardViewModel#{GetHashCode()} for IAlert:{Alert}>";
        }

        /// <summary>
        /// Calling it a second time does nothing. The notification is sent before the subject is
        /// disposed so that listeners still receive it. The null alert is pushed last and clears
        /// the replacements.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            isDisposedObservable.OnNext(Unit.Default);

            isRestored?.Dispose();
            isEnabled?.Dispose();
            canAddToDictionary?.Dispose();

            isDisposedObservable.Dispose();

            SubAlert = null;
            alertSubject.OnNext(null);

            PaidModeViewModel = null;
        }

        /// <summary>
        /// Builds one replacement per label from all sub-alerts with a different label, each paired
        /// with the alternative at that label's index. For example, with labels A and B, the
        /// variant for B (index 1) pairs sub-alert A with its `Alternatives[1]`. The suggestion
        /// uses the first label with `Alternatives[0]`. Each sub-alert needs at least as many
        /// alternatives as there are labels.
        /// </summary>
        private (IReplacementViewModel suggested, IList<IReplacementViewModel> variants) AdaptVariants(string firstLabel, IAlert alert)
        {
            IReplacementViewModel saOld = new ReplacementViewModel(this, firstLabel, alert.SubAlerts.Where(sa1 => sa1.Label != firstLabel)
                .Select(sa1 => new Tuple<IMultirangeAlert, IAlternative>(sa1, sa1.Alternatives[0]))
                .ToList(), true);
            var variants = alert.Labels.Select((label, ind) => (IReplacementViewModel)new ReplacementViewModel(this, label,
                alert.SubAlerts.Where(sa1 => sa1.Label != label).Select(sa1 => new Tuple<IMultirangeAlert, IAlternative>(sa1, sa1.Alternatives[ind]))
                    .ToList(), false)).ToArray();
            return (saOld, variants);
        }

        private bool CalculateRevertable()
        {
            return WasIgnored || WasMuted || WasReplaced || WasAddedToDictionary;
        }
    }
}
