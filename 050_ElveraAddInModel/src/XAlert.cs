using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Text;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.SortedAlertCollections;
using Elvera.AddIn.Model.MultiRangeAlerts;
using Elvera.AddIn.Model.SortedAlertCollections;
using Elvera.AddIn.Utils;
using Elvera.Api.Data;
using Elvera.Batteries;
using Elvera.Logging;
using LanguageExt;

namespace Elvera.AddIn.Model
{

    /// <summary>
    /// Represents single alert
    /// </summary>
    [Serializable]
    public class XAlert : IAlert, IMultirangeAlert, IAlertUnderline
    {
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger<XAlert>();

        #region Constants

        private const string CriticalImpact = "critical";

        #endregion

        #region Attributes

        /// <summary>
        /// Weather the alert should be displayed on Top of any other Alerts
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// The revision number of the alert - it is used for inserting alerts correctly. Changes recieved from the service
        /// come with a revision number and the alerts themselves don't comes with a revision number.
        /// </summary>
        public int Rev { get; private set; }

        /// <summary>
        /// This property gets this alert's id. The id is assigned locally in incremental order of creation.
        /// </summary>
        public long Id { get; }

        /// <summary>
        /// Gets or sets the value indicating if the alert is viewed by the user. When this value is set to false the alert
        /// appears below all viewed alerts in the UI. If the alert is viewed this can be set to true so that it appears in its
        /// place in the alerts list.
        /// </summary>
        public bool Viewed { get; set; }

        /// <summary>
        /// This property is used when handling a changes array that had arrived from the server. If a new alert
        /// arrived then this value is used to insert the alert at its correct spot
        /// </summary>
        public int SyncRev { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if this alert was ignored (Dismissed)
        /// </summary>
        public bool IsIgnored { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if this alert was muted
        /// </summary>
        public bool IsMuting { get; set; }
        
        /// <summary>
        /// Gets or sets the local reference to the alert. The local reference is used to query the service within the add-in
        /// to learn more about the alert or to send an ignore suggestion
        /// </summary>
        public Api.Data.Alert Alert { get; private set; }

        /// <summary>
        /// This property is used to make sure each alert gets a different Id for each time is starts showing in the checking
        /// alerts list
        /// </summary>
        public long LocalId { get; }

        /// <summary>
        /// This property gets or sets the alerts collection this alert belongs to
        /// </summary>
        public XAlerts Alerts { get; set; }

        public List<AlertPositionInfo> PositionInfo { get; set; }

        public bool IsPositionRelative { get; set; }

        /// <summary>
        /// PositionInfo must be assigned before this is read.
        /// </summary>
        public bool HasFocusedHighlight => PositionInfo.Any(pos => pos.Type == MarkerPlacementType.InFocus);

        public XUnit FirstUnit { get; set; }

        /// <summary>
        /// Gets the details section of the alert (upper description section). This section is contains links and markups
        /// </summary>
        public string DetailsHtml { get; private set; }

        /// <summary>
        /// Gets the description section of the alert (bottom description section). This section is contains links and markups
        /// </summary>
        public string ExplanationHtml { get; private set; }

        /// <summary>
        /// Gets the examples section of the alert (just below the description). This section is contains links and markups
        /// </summary>
        public string ExamplesHtml { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// If alert has offsets, contains number of whitespace symbols at the beginning of the context.
        /// Always absolute, i.e. its value is the same regardless of the document user to build whole context from a user's document
        /// </summary>
        public int TrimmedBegin { get; private set; }

        /// <summary>
        /// If alert has offsets, contains number of whitespace symbols at the end of the context.
        /// Always absolute, i.e. its value is the same regardless of the document user to build whole context from a user's document
        /// </summary>
        public int TrimmedEnd { get; private set; }

        public Lazy<string> TrimmedText { get; private set; }

        /// <summary>
        /// Gets the category of the alert i.e. Grammar, Spelling, Punctuation, etc.
        /// </summary>
        public string Category { get; private set; }

        /// <summary>
        /// Gets extra information regarding the alert. This information can be used to tell the user where to find this setting
        /// on their browsers plugin
        /// </summary>
        public string Todo { get; private set; }

        public string Group { get; private set; }

        public string CardLayoutGroup { get; private set; }

        public Option<string> CardLayoutMuteCategory { get; private set; }

        public Option<string> CardLayoutMuteCategoryDescripiton { get; private set; }

        public string Url { get; private set; }

        public string Reference { get; private set; }

        public Option<string> VoxCompanyName { get; private set; }

        public Option<string> VoxLogoUrl { get; private set; }

        public bool IsFree { get; private set; }

        public bool IsUpdatable { get; private set; }

        public bool IsDeleted { get; internal set; }

        public bool? UiShowTitle { get; private set; }

        public bool? UiDidYouMean { get; private set; }

        public double? Progress { get; private set; }

        public string ProgressMessage { get; private set; }

        /// <summary>
        /// Gets the category of the alert for humans i.e. Grammar, Enhancements, Conciseness
        /// </summary>
        public string CategoryHuman { get; private set; }

        /// <summary>
        /// Gets the alert's highlighted text i.e. "Succesful - only missing an "l""
        /// </summary>
        public string HighlightText { get; private set; }

        public bool? UiEnhancement { get; private set; }

        /// <summary>
        /// Gets the alert's priotity if it has extra properties specified
        /// </summary>
        public int ExtraPropertiesPriority { get; private set; }

        /// <summary>
        /// Gets a value indicating if this alert is a non critical alert. Two types of non critical alerts - normal alert and enhancements
        /// </summary>
        public bool IsNonCritical { get; private set; }

        public bool IsUnknownWord { get; private set; }

        public IAlertRange Context { get; private set; }

        public IReadOnlyList<IAlternative> Alternatives => alternatives;
        public IReadOnlyList<IHighlight> Highlights => highlights;
        public IReadOnlyList<string> Labels => labels;

        public IReadOnlyList<ISubAlert> SubAlerts =>
            subAlerts.Cast<ISubAlert>().ToList();

        public IAlert ParentAlert => this;

        public XUnit StartUnit { get; set; }

        public string AlertId => Alert.id;

        public ICheckingFilter CheckingFilter => checkingFilter;

        public IComparable AlertPriority => checkingFilter;

        public IEnumerable<ReplacementInfo> Replacements => replacements.Value;

        public bool IsPlagiarism => CheckingFilter.IsPlagiarism;

        public bool IsAdvanced => CheckingFilter.IsAdvanced;

        public bool IsCompleted { get; private set; }

        public AlertType AlertType { get; private set; }

        #endregion

        #region Private attributes

        private ICheckingFilter savedCheckingFilter;

        private ICheckingFilter checkingFilter;

        private ICheckingFilter mutedCheckingFilter;

        private Lazy<ReplacementInfo[]> replacements;

        private List<IAlternative> alternatives;
        private List<IHighlight> highlights;
        private List<string> labels;
        private IAlertCollection subAlerts;

        internal ObservableProperty<bool> isRestored =
            new ObservableProperty<bool>(false, true);

        #endregion

        #region Public methods
        
        public static XAlert CreateFromAlert(Api.Data.Alert alert, int revision, IUserTypeSpecificCheckingSettings userTypeSpecificCheckingSettings)
        {
            var checkingFilter = userTypeSpecificCheckingSettings.GetCheckingFilterForAlert(alert);
            var mutedCheckingFilter = userTypeSpecificCheckingSettings.MutedFilter;


            // Returns null when the settings give no filter for this alert, and callers must
            // expect that.
            return checkingFilter == null
                ? null
                : new XAlert(alert, checkingFilter, revision, mutedCheckingFilter);
        }

        public void CompleteAlert()
        {
            Progress = 1.0;
            // A Progress of 1.0 marks the alert as fully complete.
            IsCompleted = true;
        }
        
        #endregion

        #region Private and internal methods

        private XAlert(Api.Data.Alert alert, ICheckingFilter checkingFilter, int revision,
            ICheckingFilter mutedCheckingFilter = null)
        {
            savedCheckingFilter = checkingFilter;
            this.mutedCheckingFilter = mutedCheckingFilter;
            this.checkingFilter = checkingFilter;

            Rev = revision;
            // Id and LocalId come from the same generator one after the other, so they always
            // differ.
            Id = IdGenerator.GetNextId();
            LocalId = IdGenerator.GetNextId();
            Viewed = false;

            // Must run before the offset code because it sets AlertType, which is read just below.
            Update(alert);

            var transformJson = alert.transformJson?.Value;
            var hasAlternatives = transformJson?.alternatives?.Value != null &&
                                  transformJson.alternatives.Value.Any();

            var replacementContextStartOffSet = 0;
            var replacementContextEndOffSet = 0;
            // A full sentence rewrite keeps both offsets at 0, so the whole context counts as the
            // replaced area.
            if (AlertType != AlertType.FullSentenceRewrite)
            {
                // The leading offset is the shortest run of plain retains (no attributes) before
                // the first edit, across all alternatives. With [Retain 4, Delete 3, ...] and
                // [Retain 6, ...] it is 4. hasAlternatives guarantees Min has at least one value.
                replacementContextStartOffSet = hasAlternatives
                    ? transformJson.alternatives.Value.Select(a => a.operations.TakeWhile(o => o is TransformJsonAlternativeOp.Retain g && g.attributes == null)
                        .Sum(o => ((TransformJsonAlternativeOp.Retain) o).retain))
                        .Min()
                    : transformJson?.highlights.MinOrZero(h => h.start) ?? 0;

                // The trailing offset is the context length minus the source characters consumed
                // up to the last edit, which skips trailing plain retains and counts inserts as 0.
                // With a context of 20 and [Retain 4, Delete 3, Insert "ab", Retain 13] it is 20 -
                // 7 = 13. The smallest value across alternatives wins.
                replacementContextEndOffSet = hasAlternatives
                    ? transformJson.alternatives.Value.Select(a => transformJson.context.end - transformJson.context.start - a.operations
                        .AsEnumerable().Reverse()
                        .SkipWhile(o => o is TransformJsonAlternativeOp.Retain i && i.attributes == null)
                        .Sum(o => (o as TransformJsonAlternativeOp.Retain)?.retain ?? (o as TransformJsonAlternativeOp.Delete)?.delete ?? 0))
                        .Min()
                    : transformJson?.highlights.MinOrZero(h => transformJson.context.end - transformJson.context.start - h.end) ?? 0;
            }

            Context = transformJson?.context != null
                ? new Context(transformJson.context, replacementContextStartOffSet, replacementContextEndOffSet)
                : null;

            highlights = transformJson?.highlights.Select(h => (IHighlight) new Highlight(h, transformJson.context))
                .ToList() ?? new List<IHighlight>();

            // Alternatives are paired with replacements by index. Zip stops at the shorter list,
            // so an alternative with no matching replacement is dropped. Alternatives read
            // Context.Length, so a payload with alternatives needs a context.
            alternatives = hasAlternatives
                ? transformJson
                    .alternatives
                    .Value
                    .Zip(alert.replacements, (alt, rep) => (alt, rep))
                    .Select(tuple => new Alternative(tuple.alt, tuple.rep, replacementContextStartOffSet, Context.Length))
                    .Select(i => (IAlternative)i)
                    .ToList()
                : new List<IAlternative>();

            labels = alert.labels?.Value.ToList() ?? new List<string>();

            // The collection orders sub-alerts by GetRelevantGlobalStart, which yields 0 for a
            // sub-alert that has no start unit yet.
            subAlerts = new AlertCollection(alert.subAlerts?.Value
                .Select(sa => (ISubAlert) new MultiRangeAlerts.SubAlert(this, sa))
                .ToList() ?? new List<ISubAlert>(), GetRelevantGlobalStart);
        }

        public void Mute(bool mute)
        {
            // The original filter is kept in savedCheckingFilter so that unmuting restores it.
            // AlertPriority returns the same filter, so muting also changes how the alert sorts.
            checkingFilter = mute ? mutedCheckingFilter : savedCheckingFilter;
        }

        private void Update(Api.Data.Alert alert)
        {
            Alert = alert;

            // 1: Retreive information from the server interaction with the checkingChanges object
            DetailsHtml = alert.details;
            ExplanationHtml = alert.explanation;
            ExamplesHtml = alert.examples;
            // When sub-alerts exist, the first sub-alert's highlight text replaces the alert's
            // own.
            HighlightText = alert.subAlerts?.Value.Any() == true
                ? alert.subAlerts?.Value.First().highlightText
                : alert.highlightText;
            Todo = alert.todo;
            Category = alert.category;
            CategoryHuman = alert.categoryHuman;
            Group = alert.group;
            CardLayoutGroup = alert.cardLayout?.group;
            CardLayoutMuteCategory = alert.cardLayout?.muteCategory;
            CardLayoutMuteCategoryDescripiton = alert.cardLayout?.muteCategoryDescription;
            Url = alert.extra_properties?.url;
            Reference = alert.extra_properties?.reference_mla;
            VoxCompanyName = alert.extra_properties?.voxCompanyName?.Value;
            VoxLogoUrl = alert.extra_properties?.voxLogoUrl?.Value;
            UiShowTitle = alert.extra_properties?.show_title;
            UiDidYouMean = alert.extra_properties?.did_you_mean;
            UiEnhancement = alert?.extra_properties?.enhancement;
            IsFree = alert.free;
            IsUpdatable = alert.updatable;
            Progress = alert.extra_properties?.progress?.Value;
            ProgressMessage = alert.extra_properties?.progressMessage;
            ExtraPropertiesPriority = alert.extra_properties?.priority ?? 0;
            IsUnknownWord = alert.extra_properties?.add_to_dict?.Value == true;
            AlertType = GetAlertType();

            Title = alert.title;

            var trimmed = TrimText(alert);
            TrimmedBegin = trimmed.Item3;
            TrimmedEnd = trimmed.Item4;

            // Any impact other than exactly "critical", including null, counts as non-critical.
            IsNonCritical = alert.impact != CriticalImpact;

            TrimmedText = new Lazy<string>(() => "");

            // Built on first access. When replacements and transforms differ in count, the
            // mismatch is only logged and Zip keeps the shorter length.
            replacements = new Lazy<ReplacementInfo[]>(() =>
            {
                if (alert.replacements?.Count() > 0)
                {
                    if (alert.transforms?.Count() > 0)
                    {

                        if (alert.replacements.Length != alert.transforms.Length)
                        {
                            Log.Debug("Replacement and transforms count do not match for #{0}", alert.id);
                        }

                        return alert.replacements.Zip(alert.transforms, (r, t) =>
                            new ReplacementInfo(r, t, alert.text)).ToArray();
                    }
                    else
                    {
                        return alert.replacements.Select(r => new ReplacementInfo(r, null, alert.text)).ToArray();
                    }
                }
                else
                {
                    return new ReplacementInfo[0];
                }
            });
        }

        private Tuple<int, int, int, int> TrimText(Api.Data.Alert alert)
        {
            var ctx = "";

            var min = ctx.Length - 1;
            var max = 0;

            var b = 0;
            for (b = 0; b < ctx.Length; b++)
            {
                if (!char.IsWhiteSpace(ctx[b]))
                {
                    break;
                }
            }

            min = ctx.Length - 1;
            for (; min >= b; min--)
            {
                if (!char.IsWhiteSpace(ctx[min]))
                {
                    break;
                }
            }

            var beginOffset = alert.begin?.Value ?? b;
            var endOffset = alert.end?.Value ?? -(ctx.Length - 1 - min);

            return Tuple.Create(b, min, beginOffset, endOffset);
        }

        private bool IsBreakWordChar(char c)
        {
            // Treats every character below '0' (space, most ASCII punctuation, control characters)
            // plus ':', ';' and '?' as a word break. '\0' is excluded here, but IsPunctuation adds
            // it back.
            return (c != '\0' && (c < '0' || c == ':' || c == ';' || c == '?'));
        }

        private bool IsPunctuation(char c)
        {
            return c == '\0' || IsBreakWordChar(c);
        }

        /// <summary>
        /// Transforms the alert ranges using the provided text operations and returns flag if any of the ranges' text was
        /// changed
        /// </summary>
        /// <param name="textOperations">The text operations used to transform the alert ranges</param>
        public bool Transform(List<CapiTextOperation> textOperations)
        {
            // Index i of the transformed list must refer to the same range as index i here. That
            // holds because TransformAlertRanges keeps order and count.
            var currentAlertRanges = GetAllAlertRanges();
            var ranges = currentAlertRanges
                .Select(ar => new TransformRange(ar.GlobalStart, ar.GlobalEnd)).ToList();

            TransformAlertRanges(textOperations, ranges, out var transformedRanges);

            for (var i = 0; i < transformedRanges.Count; i++)
            {
                var newRange = transformedRanges[i];
                currentAlertRanges[i].UpdateGlobalBounds(newRange.Start, newRange.End);
            }

            // True if any range, including a sub-alert range, had its text touched.
            return transformedRanges.Any(t => t.IsTextChanged);
        }

        public IReadOnlyList<IMultirangeAlert> GetAllMultirangeAlerts()
        {
            var multirangeAlerts = new List<IMultirangeAlert>();

            // This alert counts as a multirange alert only when it has a context of its own.
            if (Context != null)
            {
                multirangeAlerts.Add(this);
            }

            multirangeAlerts.AddRange(SubAlerts.SelectMany(sa => sa.GetAllMultirangeAlerts()));

            return multirangeAlerts;
        }

        /// <summary>
        /// The order is this alert's context, then its highlights, then each sub-alert's ranges.
        /// </summary>
        public IReadOnlyList<IAlertRange> GetAllAlertRanges()
        {
            var rangesList = new List<IAlertRange>();

            if (Context != null)
            {
                rangesList.Add(Context);
            }

            rangesList.AddRange(Highlights);
            rangesList.AddRange(SubAlerts.SelectMany(sa => sa.GetAllAlertRanges()));

            return rangesList;
        }

        public IReadOnlyList<IAlertRange> GetAllContextAlertRanges()
        {
            var rangesList = new List<IAlertRange>();

            if (Context != null)
            {
                rangesList.Add(Context);
            }

            rangesList.AddRange(SubAlerts.Select(sa => sa.Context));

            return rangesList;
        }

        public IReadOnlyList<IAlertRange> GetAllHighlightAlertRanges()
        {
            var rangesList = new List<IAlertRange>();

            // This alert's own highlights are included only when it has a context, matching
            // GetAllMultirangeAlerts.
            if (Context != null)
            {
                rangesList.AddRange(Highlights);
            }

            rangesList.AddRange(SubAlerts.SelectMany(sa => sa.Highlights));

            return rangesList;
        }

        public bool SimilarTo(IMultirangeAlert multirangeAlert)
        {
            if (!(multirangeAlert is IAlert alert))
            {
                return false;
            }

            // For alerts that cannot be updated, the text must match. This side prefers its
            // replaced text. Updatable alerts may differ in text and still count as similar, so
            // that Merge can take over their new ranges.
            if (!IsUpdatable && (Context?.ReplacedText ?? Context?.Text) != alert.Context?.Text)
            {
                return false;
            }

            if (!IsUpdatable && HighlightText != alert.HighlightText)
            {
                return false;
            }

            if (Title != alert.Title)
            {
                return false;
            }

            if (Alert.pname != alert.Alert.pname)
            {
                return false;
            }

            if (!Labels.EqualsUnsorted(alert.Labels))
            {
                return false;
            }
            
            // Two alerts also have to start at the same global position. An alert without a start
            // unit counts as position 0.
            return GetRelevantGlobalStart(this) == GetRelevantGlobalStart(alert);
        }

        #endregion

        #region Private methods

        private int GetRelevantGlobalStart(IMultirangeAlert ma) => GetAlertRangeUnit(ma)?.GetMultirangeAlertGlobalStart(ma) ?? 0;

        private void TransformAlertRanges(
            IList<CapiTextOperation> textOperations,
            IList<TransformRange> ranges,
            out IList<TransformRange> transformedRanges)
        {
            // With no operations the caller gets back the very list it passed in, and
            // IsTextChanged is left as given.
            transformedRanges = ranges;
            if (textOperations == null || !textOperations.Any())
            {
                return;
            }
            var transformedRangesArray = ranges.Select(r => new TransformRange(r)).ToList();

            for (var i = 0; i < ranges.Count; i++)
            {
                var range = ranges[i];

                // Positions are always compared with the untransformed bounds in ranges[i]. Shifts
                // build up in the copy, so every action of every operation is measured against the
                // range as it was before this call.
                foreach (var operation in textOperations)
                {
                    foreach (var action in operation.Item)
                    {
                        if (action is CapiTextTransformAction.Insert ins)
                        {
                            var pos = ins.position;

                            // An insert at or before the start moves the range right. When it
                            // lands exactly on the start and does not end in punctuation, it joins
                            // the word: the start stays and the range grows. For the range
                            // [10,15), inserting "ab" at 10 gives [10,17) and marks the text
                            // changed, while inserting " " at 10 gives [12,17). The inserted text
                            // must be non-empty.
                            if (pos <= range.Start)
                            {
                                var lastChar = ins.text[ins.text.Length - 1];

                                if (pos == range.Start && !IsPunctuation(lastChar))
                                {
                                    transformedRangesArray[i].IsTextChanged = true;
                                }
                                else
                                {
                                    transformedRangesArray[i].Start = transformedRangesArray[i].Start + ins.text.Length;
                                }

                                transformedRangesArray[i].End = transformedRangesArray[i].End + ins.text.Length;
                            }
                            else if (pos > range.End)
                            {
                                // Leaves the rest of this operation's actions unprocessed, so the
                                // actions are expected in ascending position order.
                                break;
                            }
                            else if (pos == range.End)
                            {
                                var firstChar = ins.text[0];

                                // A non-punctuation character typed right after the range
                                // continues the word, so the range takes it in. Punctuation or
                                // whitespace at the end leaves the range untouched.
                                if (!IsPunctuation(firstChar))
                                {
                                    transformedRangesArray[i].End = transformedRangesArray[i].End + ins.text.Length;
                                    transformedRangesArray[i].IsTextChanged = true;
                                }
                            }
                            else
                            {
                                transformedRangesArray[i].End = transformedRangesArray[i].End + ins.text.Length;
                                transformedRangesArray[i].IsTextChanged = true;
                            }
                        }
                        else if (action is CapiTextTransformAction.Delete del)
                        {
                            var start = del.position;
                            var end = del.position + del.text.Length;

                            // A delete that starts at or after the end does not touch the range.
                            // Like the insert case, this stops scanning the rest of the operation.
                            if (start >= range.End)
                            {
                                break;
                            }
                            else if (end <= range.Start)
                            {
                                transformedRangesArray[i].Start = transformedRangesArray[i].Start - del.text.Length;
                                transformedRangesArray[i].End = transformedRangesArray[i].End - del.text.Length;
                            }
                            else
                            {
                                // The deletion overlaps the range. Take the range [10,20):
                                // deleting [12,15) gives [10,17); deleting [15,25) cuts the tail
                                // to [10,15); deleting [5,12) gives [5,13); deleting [5,25)
                                // collapses it to the empty range [5,5).
                                if (start >= range.Start && end <= range.End)
                                {
                                    transformedRangesArray[i].End = transformedRangesArray[i].End - del.text.Length;
                                }
                                else if (start > range.Start)
                                {
                                    transformedRangesArray[i].End = start;
                                }
                                else if (end < range.End)
                                {
                                    transformedRangesArray[i].Start = start;
                                    transformedRangesArray[i].End = transformedRangesArray[i].End - del.text.Length;
                                }
                                else
                                {
                                    transformedRangesArray[i].Start = start;
                                    transformedRangesArray[i].End = start;
                                }

                                transformedRangesArray[i].IsTextChanged = true;
                            }
                        }
                    } // operation.Item
                } // textOperations
            }

            // Returns fresh copies in the same order and with the same count as the input, which
            // lets Transform match results to ranges by index.
            transformedRanges = transformedRangesArray.Select(r => new TransformRange(r)).ToList();
        }

        /// <summary>
        /// Determines the type of this alert from its extra properties, category and group.
        /// </summary>
        private AlertType GetAlertType()
        {
            if (Alert.extra_properties?.full_sentence_rewrite?.Value == true)
            {
                return AlertType.FullSentenceRewrite;
            }

            if (Category == "Readability")
            {
                return AlertType.Readability;
            }

            if (Category == "SentenceVariety")
            {
                return AlertType.SentenceVariety;
            }

            if (Category == "Inconsistency")
            {
                return AlertType.Inconsistency;
            }

            if ((Category == "Plagiarism") || (Group == "Plagiarism"))
            {
                return AlertType.Plagiarism;
            }

            if (Group == "VoxStyle")
            {
                return AlertType.VoxStyle;
            }

            return AlertType.CheckMarker;
        }
        #endregion

        #region Additional

        public void Delete()
        {
            Alerts?.Delete(this);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("\"");
            sb.Append("\"");
            sb.Append(": ");
            if (IsIgnored)
            {
                sb.Append("(ignored) ");
            }

            sb.Append(Title);

            sb.Append(": rs-");
            sb.Append(string.Join("||", Replacements));
            return sb.ToString();
        }

        #endregion

        #region LensAlert

        private class LensAlert : ILensAlert
        {
            public LensAlert(string lensName, bool isFree)
            {
                LensName = lensName;
                IsFree = isFree;
            }

            public string LensName { get; }

            public bool IsFree { get; }
        }

        #endregion

        public void Update(AlertChanges alertChanges)
        {
            // A change that lacks progress keeps the current values. extra_properties must be
            // present.
            Progress = alertChanges.extra_properties.progress?.Value ?? Progress;
            ProgressMessage = alertChanges.extra_properties.progressMessage ?? ProgressMessage;
        }

        public (IList<IMultirangeAlert>, IList<IMultirangeAlert>, IList<IMultirangeAlert>) Merge(
            IMultirangeAlert multirangeAlert)
        {
            if (!(multirangeAlert is XAlert alert))
            {
                // Anything other than an XAlert yields a tuple of three null lists, not empty
                // ones.
                return default((IList<IMultirangeAlert>, IList<IMultirangeAlert>, IList<IMultirangeAlert>));
            }

            // Server fields are always refreshed, even when the ranges below are kept.
            Update(alert.Alert);

            // Each current sub-alert is paired with the first incoming one it is similar to.
            // Current sub-alerts with no partner are reported as removed, and incoming ones with
            // no partner as added.
            var old = subAlerts
                .Select(sa => (sa: sa, similarTo: alert.subAlerts.FirstOrDefault(sa.SimilarTo)))
                .Where(pair => pair.similarTo != null).ToList();

            var removed = subAlerts.Except(old.Select(pair => pair.sa)).ToList();

            var added = alert.subAlerts.Except(old.Select(pair => pair.similarTo)).ToList();
            var updated = new List<IMultirangeAlert>();
            
            added.ForEach((sa) =>
            {
                (sa as ISubAlert)?.UpdateParentAlert(this);
                subAlerts.InsertMultirangeAlert(sa);
            });

            removed.ForEach(sa => subAlerts.RemoveMultirangeAlert(sa));

            // Ranges are swapped only for updatable alerts that are not ignored, and only when the
            // context text differs. The old context and highlight tags are disposed first so that
            // no stale markers stay behind.
            if (IsUpdatable && !IsIgnored)
            {
                if (Context?.Text != alert.Context?.Text)
                {
                    // XAlertTag.GetTag may give null for a range with no tag, hence the
                    // null-conditional Dispose.
                    new List<IAlertRange>() {Context}
                        .Concat(highlights)
                        .Select(XAlertTag.GetTag)
                        .ToList()
                        .ForEach(t => t?.Dispose());
                        Context = alert.Context;
                        alternatives = alert.alternatives;
                        highlights = alert.highlights;

                    updated.Add(this);
                }
                
            }

            return (removed, added, updated);

        }

        public void FixExpendedToLeftRanges()
        {
            GetAllAlertRanges().ToList()
                .ForEach(alertRange => alertRange.FixExpendedToLeftRange());
        }

        /// <summary>
        /// Requires cardLayout to be present on the underlying alert.
        /// </summary>
        public ILensAlert ToLensAlert() => new LensAlert(Alert.cardLayout.group, IsFree);
        
        /// <summary>
        /// Sets the start unit of the given alert
        /// </summary>
        public static void SetAlertRangeUnit(IMultirangeAlert alert, XUnit unit)
        {
            switch (alert)
            {
                case XAlert xAlert:
                    xAlert.StartUnit = unit;
                    break;
                case MultiRangeAlerts.SubAlert subAlert:
                    subAlert.StartUnit = unit;
                    break;
                // Unknown types are logged and left without a unit.
                default:
                    Log.Error("Unexpected multirange alert type. Type: " + (alert?.GetType().FullName ?? "null"));
                    break;
            }
        }

        /// <summary>
        /// Gets the start unit of the given alert
        /// </summary>
        public static XUnit GetAlertRangeUnit(IMultirangeAlert alert)
        {
            switch (alert)
            {
                case XAlert xAlert:
                    return xAlert.StartUnit;
                case MultiRangeAlerts.SubAlert subAlert:
                    return subAlert.StartUnit;
                // Unknown types yield null, which GetRelevantGlobalStart turns into 0.
                default:
                    Log.Error("Unexpected multirange alert type. Type: " + (alert?.GetType().FullName ?? "null"));
                    return null;
            }
        }
        
        public IObservable<bool> IsRestored => isRestored;
    }
}
