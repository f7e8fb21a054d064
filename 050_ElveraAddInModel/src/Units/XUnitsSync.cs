/*
 * Keeps a linked list of paragraph units in step with the Word document's main text and moves each
 * unit's multirange alerts along as paragraphs change. PostCommandFirst and PostCommandNext queue
 * work, and DoNextUnitSyncTask runs one step per call, alternating between one queued command and
 * a batch of ranges added through AddRangeToCheck. First and Next compare stored units with live
 * paragraph ranges and then create, insert, replace, merge or delete units, queuing the next step
 * as they go. Alerts that no longer fit a unit go to an orphan queue, which
 * TickProcessOrphanMistakesImproved drains one alert per call, re-attaching or deleting each. When
 * no First or Next command is left, processingFinished turns true and the units are invalidated
 * once.
 */
namespace Elvera.AddIn.Model.Units
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using LanguageExt;
    using static LanguageExt.Prelude;
    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.Interfaces.MultiRangeAlerts;
    using Elvera.Batteries;
    using Elvera.Multitasking;
    using NetOffice.WordApi;
    using NetOffice.WordApi.Enums;

    public class XUnitsSync : IXUnitsSync
    {
        /// <summary>
        /// Set to true in the constructor; while true, Next merges a following unit that lies
        /// wholly inside the current unit's range instead of comparing it with the next paragraph.
        /// </summary>
        private readonly bool isPerformanceOptimization;
        private readonly IXUnits units;
        private readonly IDocCheckerAlerts alerts;
        private readonly CooperativeCOMScheduler cooperativeScheduler;
        private readonly Document doc;

        /// <summary>
        /// Pending First/Next commands; DoNextUnitSyncTask takes one from the front on every call
        /// that is not a ranges turn.
        /// </summary>
        private readonly UnitSyncCommandsQueue commandsQueue = new UnitSyncCommandsQueue();

        /// <summary>
        /// Volatile so that ProcessingFinished, read from another thread, sees the latest value
        /// without taking a lock.
        /// </summary>
        private volatile bool processingFinished;

        /// <summary>
        /// Read and trimmed by ProcessOrphanMistakes; access is guarded by locking the list itself.
        /// </summary>
        private readonly List<XAlert> orphanMistakes = new List<XAlert>();

        /// <summary>
        /// Bound in the constructor to AddOrphanMistakeImproved, so alerts that MoveMistakes cannot
        /// place go to concurrentQueue.
        /// </summary>
        private readonly Action<IMultirangeAlert> addOrphanMistakeAction;

        /// <summary>
        /// Flipped at the end of every DoNextUnitSyncTask call, so range batches and queued
        /// commands take turns.
        /// </summary>
        private bool processRanges;

        /// <summary>
        /// Both delegates are fixed in the constructor: Invalidate goes to InvalidateImpl, and
        /// UpdateUnitAtPos finds units with FindLeftUnitImplImproved.
        /// </summary>
        private readonly Action invalidateAction;
        private readonly Func<int, XWordUnit> findLeftUnitAction;

        /// <summary>
        /// Orphaned alerts waiting for TickProcessOrphanMistakesImproved; exposed as
        /// OrphanMistakes, and COM failures put an alert back at the end.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentQueue<IMultirangeAlert> concurrentQueue =
            new System.Collections.Concurrent.ConcurrentQueue<IMultirangeAlert>();

        /// <summary>
        /// Optional starting point for FindUnitByPos; when null, the search starts at the first
        /// unit.
        /// </summary>
        private XWordUnit _lastSelected;

        /// <summary>
        /// Ranges recorded by AddRangeToCheck and consumed by ProcessRangesToCheck; Reset replaces
        /// it with a fresh instance.
        /// </summary>
        private XRangesToCheck rangesToCheck = new XRangesToCheck();

        private static readonly Elvera.Logging.ILoggerEx Log = Elvera.Logging.Logging.GetLogger<XUnitsSync>();

        public XUnitsSync(
            IXUnits units,
            IDocCheckerAlerts alerts,
            CooperativeCOMScheduler cooperativeScheduler,
            IDocumentProvider documentProvider)
        {
            // documentProvider is only checked for null; the document is fetched once here, so the
            // instance stays tied to that document for its whole life.
            Guard.ArgumentNotNull(documentProvider, nameof(documentProvider));
            this.units = Guard.CheckIfNull(units, nameof(units));
            this.alerts = Guard.CheckIfNull(alerts, nameof(alerts));
            this.cooperativeScheduler = Guard.CheckIfNull(cooperativeScheduler, nameof(cooperativeScheduler));
            this.doc = documentProvider.GetCurrentDocument();
            this.isPerformanceOptimization = true;

            this.invalidateAction = this.InvalidateImpl;
            this.findLeftUnitAction = this.FindLeftUnitImplImproved;
            this.addOrphanMistakeAction = this.AddOrphanMistakeImproved;
        }

        /// <summary>
        /// Appends one unit per paragraph, in document order, with AddToEnd; units already in the
        /// list are left in place. When a search type is given, paragraphs starting at or after the
        /// position found get text made entirely of spaces. The length is kept so offsets still
        /// line up. Paragraphs before that position get the table-of-contents blanking of
        /// GetCensoredToCText. For example, with a start of 500, a paragraph beginning at 480 is
        /// checked and one beginning at 500 is blanked.
        /// </summary>
        public void CreateUnitsFromDoc(Option<CensoredTextSearchType> censoredTextSearchType)
        {
            using (var ps = doc.Paragraphs)
            {
                // With no search type, or when no start is found, textStartPos is None and every
                // paragraph is treated as checkable.
                var textStartPos = censoredTextSearchType.Match(
                    searchType => CensoredTextUtils.FindCensoredTextStart(ps, searchType), Option<int>.None);

                foreach (var p in ps)
                {
                    // Each paragraph wrapper is disposed once its unit has been built from its
                    // Range.
                    using (p)
                    {
                        bool isCheckingAllowed = textStartPos.Match(textStart => p.Range.Start < textStart, true);

                        var i = CreateFromRange(
                            p.Range,
                            r =>
                                {
                                    if (!isCheckingAllowed)
                                    {
                                        // Same length as the real text so positions within the
                                        // unit still map one to one; if reading the text throws,
                                        // the unit gets an empty string.
                                        return Try(() => new string(' ', r.Text.Length)).IfFail(string.Empty);
                                    }

                                    return this.GetCensoredToCText(r);
                                });
                        units.AddToEnd(i);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the deletion on Word's thread through the cooperative scheduler; it is used as the
        /// callback when units are cleaned up and when all alerts are dropped.
        /// </summary>
        private void DeleteMultirangeAlert(IMultirangeAlert alert)
        {
            this.cooperativeScheduler.RunInWordThread(() => { this.alerts.DeleteMultirangeAlert(alert); });
        }

        /// <summary>
        /// Returns the range's text with every part that overlaps a table of contents replaced by
        /// spaces of the same length. Document positions and string indices can differ, so each
        /// clipped overlap is turned into string indices by measuring the text from rStart to the
        /// position. Example: range 100–200 and TOC 150–300 give the overlap 150–200. If the text
        /// from 100 to 150 has 50 characters and from 100 to 200 has 100, then characters 50–99
        /// become spaces. Any failure is logged and gives an empty string.
        /// </summary>
        private string GetCensoredToCText(Range r)
        {
            try
            {
                var rStart = r.Start;
                var rEnd = r.End;

                var sb = new StringBuilder(r.Text);

                // Moves the shared duplicate rDup rather than r, so the caller's range is never
                // resized.
                int PosToInsertTextPos(Range range, int textPos)
                {
                    range.SetRange(rStart, textPos);
                    return range.Text.Length;
                }

                using (var rDup = r.Duplicate)
                {
                    ((Document)r.Document).TablesOfContents
                        .Select(toc => (toc.Range.Start, toc.Range.End))
                        .Where(toc => XUtilities.Intersects((rStart, rEnd), toc))
                        .Select(toc => (Math.Max(rStart, toc.Start), Math.Min(rEnd, toc.End)))
                        .Select(
                            cen =>
                                {
                                    // Overlaps are already clipped to the range, so both ends fall
                                    // inside r and the computed indices stay within sb.
                                    var (tocStart, tocEnd) = cen;
                                    var textStart = PosToInsertTextPos(rDup, tocStart);
                                    var textEnd = PosToInsertTextPos(rDup, tocEnd);
                                    return (textStart, textEnd);
                                })
                        .Iter(ct =>
                        {
                            var (textStart, textEnd) = ct;
                            // Removing and inserting the same count keeps the string length, so
                            // later overlaps still map to the right indices.
                            sb.Remove(textStart, textEnd - textStart);
                            sb.Insert(textStart, new string(' ', textEnd - textStart));
                        });
                    return sb.ToString();
                }
            }
            catch (Exception e)
            {
                Log.ErrorException("Failed to get censored text from range", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Becomes true after a DoNextUnitSyncTask call finds no First or Next command queued; each
        /// Post and each dequeued command sets it back to false.
        /// </summary>
        public bool ProcessingFinished => this.processingFinished;

        /// <summary>
        /// Returns the unit whose range holds pos, walking the list while holding the lock on
        /// units. A position equal to a unit's end resolves to the following unit when that unit
        /// starts exactly there, and otherwise to the unit itself. A position in a gap gives null.
        /// Example: with units [0,10) and [10,20), pos 10 returns the second unit. With [0,10) and
        /// [12,20), pos 11 moves past the first unit, finds 11 &lt; 12 at the second and returns
        /// null.
        /// </summary>
        private XWordUnit FindUnitByPos(int pos)
        {
            lock (units)
            {
                XWordUnit tu = (XWordUnit)units.First;

                var checkLeftToRight = true;

                if (_lastSelected != null)
                {
                    try
                    {
                        if (!_lastSelected.Erased)
                        {
                            var r = _lastSelected.Range;
                            if (pos >= r.Start && pos < r.End)
                            {
                                return _lastSelected;
                            }

                            tu = _lastSelected;
                            // A position before the hint unit makes the walk go backwards from it,
                            // using Prev.
                            checkLeftToRight = pos >= r.End;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.ErrorException(string.Empty, e);
                    }
                }

                while (tu != null)
                {
                    var r = tu.Range;
                    if (checkLeftToRight)
                    {
                        // Boundary case: a position at the join of two touching units belongs to
                        // the right-hand unit.
                        if (pos == r.End)
                        {
                            try
                            {
                                var next = (XWordUnit)units.Next(tu);
                                return next != null && next.Range.Start == r.End ? next : tu;
                            }
                            catch (Exception e)
                            {
                                Log.ErrorException(string.Empty, e);
                                return tu;
                            }
                        }
                        else if (pos < r.End)
                        {
                            // The first unit ending after pos decides the result: pos is inside
                            // it, or it lies in the gap before it.
                            return pos >= r.Start ? tu : null;
                        }
                        else
                        {
                            tu = (XWordUnit)units.Next(tu);
                        }
                    }
                    else
                    {
                        // Going backwards, the first unit starting at or before pos decides the
                        // result; a pos at or past its end is in a gap.
                        if (pos >= r.Start)
                        {
                            return pos < r.End ? tu : null;
                        }

                        tu = (XWordUnit)units.Prev(tu);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// First removes the alerts listed in deletedMistakes and empties the caller's list,
        /// holding the locks in the order orphanMistakes, then deletedMistakes. Each remaining
        /// orphan is then kept only if its replacement range still holds the alert's context text
        /// and a non-blank unit covers its start. It must also end inside that unit, which
        /// plagiarism alerts are excused from. Every other orphan is deleted. The list is cleared
        /// at the end, so kept alerts are not looked at again.
        /// </summary>
        public void ProcessOrphanMistakes(List<XAlert> deletedMistakes)
        {
            lock (this.orphanMistakes)
            {
                lock (deletedMistakes)
                {
                    foreach (var m in deletedMistakes)
                    {
                        this.orphanMistakes.Remove(m);
                    }

                    deletedMistakes.Clear();
                }

                foreach (var m in this.orphanMistakes)
                {
                    Log.Trace("Process orphan mistake #" + m.Alert.id);
                    Range mr = XAlertTag.GetReplacementRange(m);
                    if (mr != null)
                    {
                        string oldMText = mr.Text;
                        if (oldMText != null && oldMText.EqualsToAlertText(m.Context?.Text))
                        {
                            XWordUnit u = FindUnitByPos(mr.Start);

                            // Plagiarism alerts may run past the end of the unit they start in;
                            // other alerts must end inside it.
                            if ((u != null) &&
                                !string.IsNullOrWhiteSpace(u.Text) &&
                                ((mr.End <= u.Range.End) || m.IsPlagiarism))
                            {
                                // Skips the Delete below; the alert still leaves the orphan list
                                // when it is cleared after the loop.
                                continue;
                            }

                            Log.Warn(
                                "DROPPING ORPHAN ALERT #" + m.Alert.id
                                + ": Didn't find corresponding unit for mistake or unit text has changed.");
                        }
                        else
                        {
                            Log.Debug("Delete on text changed");
                        }
                    }
                    else
                    {
                        Log.Warn("DROPPING ALERT #" + m.Alert.id + ": Mistake doesn't have a range.");
                    }

                    m.Delete();
                }

                this.orphanMistakes.Clear();
            }
        }

        public System.Collections.Concurrent.ConcurrentQueue<IMultirangeAlert> OrphanMistakes =>
            this.concurrentQueue;

        /// <summary>
        /// Handles at most one queued alert per call. Alerts whose parent is not an XAlert, or is
        /// already deleted, are dropped without further action. An alert that passes
        /// CheckIfAlertShouldStay is attached to the unit found at its tag start, or deleted if no
        /// unit covers that position. Unlike MoveMistakes, the tag end and blank unit text are not
        /// checked here.
        /// </summary>
        public void TickProcessOrphanMistakesImproved()
        {
            if (this.OrphanMistakes.TryDequeue(out var transformAlert))
            {
                if (!(transformAlert.ParentAlert is XAlert parent) || parent.IsDeleted) return;

                Log.Trace($"Process orphan mistake #{parent.AlertId}:{transformAlert.LocalId}");

                try
                {
                    this.CheckIfAlertShouldStay(transformAlert).Match(_ =>
                        {
                            XWordUnit u = FindUnitByPos(transformAlert.Context.TagStart);
                            if (u == null)
                            {
                                Log.Debug(
                                    $"Delete orphan multirangeAlert #{transformAlert.ParentAlert.AlertId}:{transformAlert.LocalId}."
                                    + " Reason: cannot find suitable unit");
                                DeleteMultirangeAlert(transformAlert);
                            }
                            else
                            {
                                u.AddMultirangeAlert(transformAlert);
                            }
                        },
                        deleteMessage =>
                        {
                            Log.Debug(
                                $"Delete orphan multirangeAlert #{transformAlert.ParentAlert.AlertId}:{transformAlert.LocalId}."
                                + $" Reason: {deleteMessage}");
                            DeleteMultirangeAlert(transformAlert);
                        });
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    Log.Error("Failed to process orphan mistake #" + parent.AlertId + ". Retrying later...", e);
                    // A COM failure puts the alert back at the end of the queue, so it is tried
                    // again on a later tick after the others.
                    this.OrphanMistakes.Enqueue(transformAlert);
                }
                catch (Exception e)
                {
                    // Any other failure drops the alert from the queue without deleting it.
                    Log.Error("Failed to process orphan mistake #" + parent.AlertId + ". Ignoring alert.", e);
                }
            }
        }

        /// <summary>
        /// First rechecks the head of the unit list against the first paragraph; Next checks the
        /// unit that follows a given unit.
        /// </summary>
        private enum UnitSyncActions
        {
            First,
            Next
        }

        /// <summary>
        /// A fading request is skipped when a Next command for the same unit object is already
        /// queued, so repeated edits don't pile up duplicates. A non-fading request is always
        /// queued. Either way, once a command is queued the finished flag is reset.
        /// </summary>
        public void PostCommandNext(XWordUnit prevUnit, bool fading)
        {
            if (!fading ||
                !this.commandsQueue.ContainsCommands(prevUnit, UnitSyncActions.Next))
            {
                this.processingFinished = false;
                this.commandsQueue.Enqueue(new UnitSyncCommand(prevUnit, UnitSyncActions.Next, fading));
            }
        }

        /// <summary>
        /// At most one fading First command is pending at a time; non-fading requests are always
        /// queued.
        /// </summary>
        public void PostCommandFirst(bool fading)
        {
            if (!fading || !this.commandsQueue.ContainsCommands(UnitSyncActions.First))
            {
                this.processingFinished = false;
                this.commandsQueue.Enqueue(new UnitSyncCommand(null, UnitSyncActions.First, fading));
            }
        }

        /// <summary>
        /// FIFO queue in which every operation locks the queue object, so a scan in
        /// ContainsCommands sees a consistent list while other threads enqueue.
        /// </summary>
        private class UnitSyncCommandsQueue
        {
            private readonly LinkedList<UnitSyncCommand> commands = new LinkedList<UnitSyncCommand>();

            public void Enqueue(UnitSyncCommand cmd)
            {
                lock (this)
                {
                    this.commands.AddLast(cmd);
                }
            }

            public UnitSyncCommand Dequeue()
            {
                lock (this)
                {
                    var first = this.commands.First;
                    if (first != null)
                    {
                        this.commands.RemoveFirst();
                        return first.Value;
                    }

                    return null;
                }
            }

            public void Clear()
            {
                lock (this)
                {
                    this.commands.Clear();
                }
            }

            /// <summary>
            /// True when any queued command has one of the given actions; with no actions passed it
            /// returns false.
            /// </summary>
            public bool ContainsCommands(params UnitSyncActions[] actions)
            {
                lock (this)
                {
                    for (var node = this.commands.First; node != null; node = node.Next)
                    {
                        foreach (var action in actions)
                        {
                            if (action == node.Value.Action)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            }

            /// <summary>
            /// Units are compared by reference; passing null matches First commands, whose Unit is
            /// null.
            /// </summary>
            public bool ContainsCommands(XUnit u, params UnitSyncActions[] actions)
            {
                lock (this)
                {
                    for (var node = this.commands.First; node != null; node = node.Next)
                    {
                        if (ReferenceEquals(node.Value.Unit, u))
                        {
                            foreach (var action in actions)
                            {
                                if (action == node.Value.Action)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    return false;
                }
            }

            public override string ToString()
            {
                lock (this)
                {
                    var sb = new StringBuilder();
                    for (var node = this.commands.First; node != null; node = node.Next)
                    {
                        sb.Append(node.Value.ToString());
                        sb.Append(" ");
                    }

                    return sb.ToString();
                }
            }
        }

        /// <summary>
        /// Immutable record of one queued step; Unit is null for First commands.
        /// </summary>
        private class UnitSyncCommand
        {
            public UnitSyncActions Action { get; }

            public bool Fading { get; }

            public XWordUnit Unit { get; }

            public UnitSyncCommand(XWordUnit unit, UnitSyncActions action, bool fading)
            {
                this.Action = action;
                this.Unit = unit;
                this.Fading = fading;
            }
        }

        /// <summary>
        /// The new unit is only built here, not inserted into the list; every caller adds it with
        /// AddFirst, AddToEnd or InsertAfter.
        /// </summary>
        private XWordUnit CreateFromRange(Range r, Func<Range, string> censor)
        {
            return new XWordUnit(units, r, censor);
        }

        /// <summary>
        /// Empties fromUnit of its alerts. The list is copied under its lock first, so removing
        /// entries while looping is allowed. Each alert that passes CheckIfAlertShouldStay moves to
        /// toUnit if toUnit has non-blank text and holds the alert's tag (plagiarism alerts may end
        /// past it). If not, the alert goes to the orphan queue; an alert that fails the check is
        /// deleted. Example: toUnit 100–150 and a non-plagiarism tag 140–160 make the alert an
        /// orphan.
        /// </summary>
        private void MoveMistakes(XUnit fromUnit, XWordUnit toUnit)
        {
            IMultirangeAlert[] r;
            lock (fromUnit.MultiRangeAlerts)
            {
                r = fromUnit.MultiRangeAlerts.ToArray();
            }

            // The target range bounds are read once, before the loop, so every alert is compared
            // against the same positions.
            var tr = toUnit.Range;
            var toUnitStart = tr.Start;
            var toUnitEnd = tr.End;

            foreach (var multirangeAlert in r)
            {
                fromUnit.DeleteMultirangeAlert(multirangeAlert);
                this.CheckIfAlertShouldStay(multirangeAlert)
                    .Match(_ =>
                          {
                              if (!string.IsNullOrWhiteSpace(toUnit.Text) &&
                                   ((multirangeAlert.Context.TagStart >= toUnitStart)) &&
                                   (((multirangeAlert.Context.TagEnd <= toUnitEnd) ||
                                     multirangeAlert.ParentAlert.IsPlagiarism)))
                              {
                                  toUnit.AddMultirangeAlert(multirangeAlert);
                              }
                              else
                              {
                                  this.addOrphanMistakeAction(multirangeAlert);
                              }
                          },
                        deleteMessage =>
                          {
                              Log.Debug($"Delete multirangeAlert #{multirangeAlert.ParentAlert.AlertId}"
                                   + $":{multirangeAlert.LocalId}. Reason: {deleteMessage}");
                              DeleteMultirangeAlert(multirangeAlert);
                          });
            }
        }

        /// <summary>
        /// Runs the checks in order. Bind stops at the first Left, so the result carries the first
        /// failing reason, and Right means keep. CheckTextExist comes first because the later
        /// checks read mr.Text; a missing range fails there and the rest never run. A sub-alert is
        /// also tested by the normal checks, which look only at the parent's flags.
        /// </summary>
        private Either<string, Unit> CheckIfAlertShouldStay(IMultirangeAlert multirangeAlert)
        {
            var m = multirangeAlert.ParentAlert;
            var mr = XAlertTag.GetRange(multirangeAlert.Context);

            Either<string, Unit> CheckTextExist()
            {
                // && binds before ||: the check fails on a missing range, or on empty text unless
                // the alert is ignored and has no replaced text.
                var b = mr == null || string.IsNullOrEmpty(mr.Text) && (!m.IsIgnored
                                                                        || !string.IsNullOrEmpty(
                                                                            multirangeAlert.Context?.ReplacedText));
                return FailIf(b, "range or text was removed");
            }

            Either<string, Unit> CheckTextForPlagiarism()
            {
                // Plagiarism text may grow: it passes if the current text starts with, or equals,
                // the stored context text.
                var b = m.IsPlagiarism && !mr.Text.StartsWithAlertText(multirangeAlert.Context.Text)
                                       && !mr.Text.EqualsToAlertText(multirangeAlert.Context.Text);
                return FailIf(b, "plagiarism text was modified");
            }

            Either<string, Unit> CheckTextForUpdatable()
            {
                // An ignored updatable alert is compared with its replaced text when there is one,
                // otherwise with its original text, and it also fails if the character after the
                // range has changed.
                var b = m.IsUpdatable && m.IsIgnored
                                      && (!mr.Text.EqualsToAlertText(
                                              multirangeAlert.Context.ReplacedText
                                              ?? multirangeAlert.Context.Text)
                                          || this.IsRightCharChanged(mr, multirangeAlert.Context.RightCharAfterChange));
                return FailIf(b, "updatable alert is modified in ignored state.");
            }

            Either<string, Unit> CheckTextForNormal()
            {
                // A plain alert in its normal state must still match its original context text
                // exactly.
                var b = !m.IsPlagiarism && !m.IsUpdatable && !m.IsIgnored
                                        && !mr.Text.EqualsToAlertText(multirangeAlert.Context.Text);
                return FailIf(b, "normal alert is modified in normal state.");
            }

            Either<string, Unit> CheckTextForNormalInIgnore()
            {
                // A plain ignored alert is held to the same test as an ignored updatable one:
                // replaced text, else original text, plus the character after the range.
                var b = !m.IsPlagiarism && !m.IsUpdatable && m.IsIgnored
                                        && (!mr.Text.EqualsToAlertText(
                                                multirangeAlert.Context.ReplacedText
                                                ?? multirangeAlert.Context.Text)
                                            || this.IsRightCharChanged(mr, multirangeAlert.Context.RightCharAfterChange));
                return FailIf(b, "normal alert is modified in ignored state.");
            }

            Either<string, Unit> CheckTextForSubalertInIrnore()
            {
                // A sub-alert whose parent is not ignored must still match its original context
                // text.
                var b = multirangeAlert is ISubAlert && !m.IsIgnored
                                                     && !mr.Text.EqualsToAlertText(multirangeAlert.Context.Text);
                return FailIf(b, "subAlert is modified in normal state.");
            }

            Either<string, Unit> CheckTextForSubalertInNormal()
            {
                // A sub-alert whose parent is ignored is compared with its replaced text, else its
                // original text, plus the character after the range.
                var b = multirangeAlert is ISubAlert && m.IsIgnored
                                                     && (!mr.Text.EqualsToAlertText(
                                                             multirangeAlert.Context.ReplacedText
                                                             ?? multirangeAlert.Context.Text)
                                                         || this.IsRightCharChanged(mr, multirangeAlert.Context.RightCharAfterChange));
                return FailIf(b, "subAlert is modified in ignored state.");
            }

            var result = CheckTextExist();
            result = result.Bind(_ => CheckTextForPlagiarism());
            result = result.Bind(_ => CheckTextForUpdatable());
            result = result.Bind(_ => CheckTextForNormal());
            result = result.Bind(_ => CheckTextForNormalInIgnore());
            result = result.Bind(_ => CheckTextForSubalertInIrnore());
            result = result.Bind(_ => CheckTextForSubalertInNormal());

            return result;
        }

        /// <summary>
        /// A true check gives Left with the reason; false gives Right(Unit.Default), which lets the
        /// Bind chain go on.
        /// </summary>
        internal static Either<string, Unit> FailIf(bool check, string errorText)
        {
            if (!check)
            {
                return Right<string, Unit>(Unit.Default);
            }

            return Left<string, Unit>(errorText);
        }

        private void AddOrphanMistake(IMultirangeAlert m)
        {
            lock (this.orphanMistakes)
            {
                this.orphanMistakes.Add(m.ParentAlert as XAlert);
            }
        }

        /// <summary>
        /// The delegate target used by MoveMistakes; the queue is concurrent, so no lock is taken.
        /// </summary>
        private void AddOrphanMistakeImproved(IMultirangeAlert m)
        {
            this.OrphanMistakes.Enqueue(m);
        }

        /// <summary>
        /// An unknown character on either side counts as unchanged. A '\0' from the end of the
        /// document is a real value, so it differs from any other stored character.
        /// </summary>
        private bool IsRightCharChanged(Range mr, char? rightCharAfterChange)
        {
            var rightCharFromRange = GetRightCharFromRange(mr);
            return rightCharFromRange.HasValue && rightCharAfterChange.HasValue
                                               && rightCharFromRange != rightCharAfterChange;
        }

        /// <summary>
        /// Returns the character just after the range by extending a duplicate by one character and
        /// reading its last character. It returns '\0' when the end cannot move, at the end of the
        /// document. It returns null for a null range, null or empty text, or any exception, which
        /// is logged.
        /// </summary>
        public static char? GetRightCharFromRange(Range range)
        {
            try
            {
                if (range == null || range.Text == null) return null;

                using (var tempRange = range.Duplicate)
                {
                    if (tempRange.MoveEnd(WdUnits.wdCharacter) == 0)
                    {
                        // this is corner case with target range at the document end
                        return '\0';
                    }

                    var textFromRange = tempRange.Text;
                    return !string.IsNullOrEmpty(textFromRange) ? textFromRange[textFromRange.Length - 1] : (char?)null;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return null;
        }

        /// <summary>
        /// Rechecks the head of the unit list against the first non-empty paragraph of the main
        /// story. Erased head units are deleted first. If no units are left, a new one is added. If
        /// the head starts where the paragraph does and its text is unchanged, it is kept. A
        /// paragraph lying wholly before the head gets a new unit in front of it. In every other
        /// case the head is replaced and its alerts moved. If no first paragraph is found, every
        /// alert of every unit is deleted.
        /// </summary>
        private void First(bool fading)
        {
            var r = GetFirstUnit(doc.StoryRanges[WdStoryType.wdMainTextStory]);
            if (r != null)
            {
                XWordUnit prevUnit = null;
                var s = r.Start;
                var e = r.End;

                // An empty paragraph range leaves the list untouched.
                if (s < e)
                {
                    var u = (XWordUnit)units.First;

                    while (u != null && u.Erased)
                    {
                        this.DeleteUnit(u);
                        u = (XWordUnit)units.First;
                    }

                    if (u == null)
                    {
                        u = this.CreateFromRange(r, this.GetCensoredToCText);
                        units.AddFirst(u);
                        this.PostCommandNext(u, fading);
                        return;
                    }

                    var ur = u.Range;
                    var us = ur.Start;

                    // Same start: the paragraph text and the live text of the unit's range must
                    // both equal the unit's stored text. An edit inside the unit, or a read that
                    // throws and leaves null, leads to replacement.
                    if (s == us)
                    {
                        string szUnitTextBefore = null;
                        try
                        {
                            szUnitTextBefore = ur.Text;
                        }
                        catch
                        {
                            // ignored
                        }

                        if (r.Text == u.Text && szUnitTextBefore == u.Text)
                        {
                            // Nothing changed: a fading pass stops here, while a non-fading pass
                            // goes on down the list.
                            if (!fading)
                            {
                                this.PostCommandNext(u, fading);
                            }

                            return;
                        }
                    }
                    else if (s < us && e <= us)
                    {
                        prevUnit = this.CreateFromRange(r, this.GetCensoredToCText);
                        units.AddFirst(prevUnit);
                        this.PostCommandNext(prevUnit, fading);
                        return;
                    }

                    // Overlapping or shifted ranges: the new unit takes the alerts that still fit,
                    // and the old head is removed.
                    prevUnit = this.CreateFromRange(r, this.GetCensoredToCText);
                    MoveMistakes(u, prevUnit);
                    units.AddFirst(prevUnit);
                    this.DeleteUnit(u);
                    this.PostCommandNext(prevUnit, fading);
                }
            }
            else
            {
                units.DeleteAllMultirangeAlerts(this.DeleteMultirangeAlert);
            }
        }

        /// <summary>
        /// Each erased unit is deleted, which unlinks it, so Next(prevUnit) then returns the new
        /// neighbour; the loop ends at a live unit or null.
        /// </summary>
        private XWordUnit GetNextNotErased(XWordUnit prevUnit)
        {
            var u = (XWordUnit)units.Next(prevUnit);

            while (u != null && u.Erased)
            {
                this.DeleteUnit(u);
                u = (XWordUnit)units.Next(prevUnit);
            }

            return u;
        }

        /// <summary>
        /// Same as GetNextNotErased but walks towards the start of the list.
        /// </summary>
        private XWordUnit GetPrevNotErased(XWordUnit prevUnit)
        {
            var u = (XWordUnit)units.Prev(prevUnit);

            while (u != null && u.Erased)
            {
                this.DeleteUnit(u);
                u = (XWordUnit)units.Prev(prevUnit);
            }

            return u;
        }

        /// <summary>
        /// Starts at the story's first paragraph and steps back through Previous paragraphs while
        /// they have text, then steps forward past paragraphs with empty text. Each walk is capped
        /// at 100 moves, which limits COM calls. It returns null for a null story, a story with no
        /// paragraphs, a final paragraph with null text, or any exception, which is logged.
        /// </summary>
        public static Range GetFirstUnit(Range storyRange)
        {
            try
            {
                if (storyRange != null)
                {
                    Range x = null;
                    var paragraphs = storyRange.Paragraphs;
                    if (paragraphs.Count > 0)
                    {
                        x = paragraphs.First.Range;
                        var y = x;

                        var safeGuard1 = 100;
                        while ((y = x.Previous(WdUnits.wdParagraph, 1)) != null && y.Text != null
                                                                              && safeGuard1 > 0)
                        {
                            x = y;
                            safeGuard1--;
                        }

                        if (x != null)
                        {
                            var safeGuard2 = 100;
                            while (string.IsNullOrEmpty(x.Text) && (y = x.Next(WdUnits.wdParagraph, 1)) != null
                                                                && safeGuard2 > 0)
                            {
                                x = y;
                                safeGuard2--;
                            }
                        }

                        if (x.Text == null)
                        {
                            return null;
                        }
                    }

                    return x;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return null;
        }

        /// <summary>
        /// Next treats a null result as the end of the story.
        /// </summary>
        public static Range GetNextUnit(Range x)
        {
            return x.Next(WdUnits.wdParagraph);
        }

        /// <summary>
        /// Checks the unit after currUnit against the paragraph after it. A deleted or changed
        /// currUnit is rebuilt from its neighbour: the step is queued again from its previous unit,
        /// or as First at the head. Without a next unit, a new one is appended if there is a
        /// paragraph. Without a paragraph, the following units are folded into currUnit. Example:
        /// currUnit [0,10), next unit [20,30), paragraph [10,18): 10 &lt; 20 and 18 ≤ 20, so a unit
        /// for [10,18) is inserted between.
        /// </summary>
        private void Next(XWordUnit currUnit, bool fading)
        {
            if (currUnit == null)
            {
                throw new Exception("null in Next");
            }

            if (currUnit.Deleted)
            {
                var pu = (XWordUnit)units.Prev(currUnit);
                if (pu == null)
                {
                    this.PostCommandFirst(fading);
                }
                else
                {
                    this.PostCommandNext(pu, fading);
                }

                return;
            }

            if (currUnit.TextChanged)
            {
                var pu = (XWordUnit)units.Prev(currUnit);
                if (pu == null)
                {
                    this.PostCommandFirst(fading);
                }
                else
                {
                    this.PostCommandNext(pu, fading);
                }

                return;
            }

            var u = this.GetNextNotErased(currUnit);
            var r = GetNextUnit(currUnit.Range);

            XWordUnit nextUnit;

            if (u == null)
            {
                if (r != null)
                {
                    nextUnit = this.CreateFromRange(r, this.GetCensoredToCText);
                    units.InsertAfter(currUnit, nextUnit);
                    this.PostCommandNext(nextUnit, fading);
                }
            }
            else
            {
                // Example: currUnit grew from [0,10) to [0,30) and the next unit [10,30) now lies
                // inside it, so it is merged in and currUnit is checked again.
                if (this.isPerformanceOptimization && u.Range.Start >= currUnit.Range.Start
                                             && u.Range.End <= currUnit.Range.End)
                {
                    MoveMistakes(u, currUnit);
                    this.DeleteUnit(u);
                    this.PostCommandNext(currUnit, fading);
                }
                else
                {
                    if (r != null)
                    {
                        var rr = u.Range;
                        var us = rr.Start;

                        var rs = r.Start;
                        var re = r.End;

                        if (rs == us)
                        {
                            // A matching next unit: a non-fading pass goes on from it, while a
                            // fading pass stops because the edit has been absorbed.
                            if (u.IsTextEqual(r) && !u.TextChanged)
                            {
                                if (!fading)
                                {
                                    this.PostCommandNext(u, false);
                                }

                                return;
                            }
                        }
                        else if (rs < us && re <= us)
                        {
                            nextUnit = this.CreateFromRange(r, this.GetCensoredToCText);
                            units.InsertAfter(currUnit, nextUnit);
                            this.PostCommandNext(nextUnit, fading);
                            return;
                        }

                        // Overlapping or shifted: the next unit is replaced by one built from the
                        // live paragraph and hands over its alerts.
                        nextUnit = this.CreateFromRange(r, this.GetCensoredToCText);
                        MoveMistakes(u, nextUnit);
                        this.DeleteUnit(u);
                        units.InsertAfter(currUnit, nextUnit);
                        this.PostCommandNext(nextUnit, fading);
                    }
                    else
                    {
                        // No paragraph follows currUnit, so every later unit is folded into it.
                        // Alerts that don't fit are queued as orphans or deleted.
                        do
                        {
                            MoveMistakes(u, currUnit);
                            this.DeleteUnit(u);
                            u = (XWordUnit)units.Next(currUnit);
                        }
                        while (u != null);
                    }
                }
            }
        }

        /// <summary>
        /// CleanupSelf receives the Word-thread deletion callback and is called before the unit is
        /// unlinked.
        /// </summary>
        private void DeleteUnit(XWordUnit s)
        {
            s.CleanupSelf(this.DeleteMultirangeAlert);
            units.Remove(s);
        }

        /// <summary>
        /// Clears the command queue, the ranges and the orphan list. The orphan queue, the unit
        /// list and Active are left as they are.
        /// </summary>
        public void Reset()
        {
            this.processingFinished = false;
            this.orphanMistakes.Clear();
            this.rangesToCheck = new XRangesToCheck();
            this.commandsQueue.Clear();
            this.processRanges = false;
        }

        public bool Active { get; set; }

        /// <summary>
        /// One cooperative tick, and nothing at all while inactive. A ranges turn handles up to
        /// three ranges; a command turn runs at most one queued command, and the turn then flips.
        /// An exception is rethrown only while still Active; otherwise it is swallowed and the flip
        /// is skipped. Then processingFinished is recalculated, and Invalidate runs only when it
        /// changes from false to true. Example: with one command queued, that tick runs it, the
        /// queue empties and the units are invalidated.
        /// </summary>
        public void DoNextUnitSyncTask()
        {
            if (!this.Active) return;

            using (Elvera.Logging.DebugThreadUsageTracker.Measure())
            {
                try
                {
                    if (this.processRanges)
                    {
                        this.ProcessRangesToCheck();
                    }
                    else
                    {
                        var cmd = this.commandsQueue.Dequeue();
                        if (cmd != null)
                        {
                            this.processingFinished = false;

                            switch (cmd.Action)
                            {
                                case UnitSyncActions.First:
                                    {
                                        this.First(cmd.Fading);
                                        break;
                                    }

                                case UnitSyncActions.Next:
                                    {
                                        this.Next(cmd.Unit, cmd.Fading);
                                        break;
                                    }
                            }
                        }
                    }

                    this.processRanges = !this.processRanges;
                }
                catch
                {
                    if (this.Active)
                    {
                        throw;
                    }
                }

                // Only First and Next commands count as pending work, and the pending ranges do
                // not.
                var wasFinished = this.processingFinished;
                this.processingFinished = !this.commandsQueue.ContainsCommands(UnitSyncActions.First, UnitSyncActions.Next);
                if (wasFinished != this.processingFinished && this.processingFinished)
                {
                    this.Invalidate();
                }
            }
        }

        public void Invalidate()
        {
            this.invalidateAction();
        }

        private void InvalidateImpl()
        {
            units.Invalidate();
        }

        /// <summary>
        /// Finds the first unit whose end is at or past pos, replacing an erased one with the next
        /// live unit. It returns that unit if pos is at or after its start, otherwise the live unit
        /// before it. Example: with units [0,10) and [15,25), pos 12 returns [0,10), and pos 10
        /// also returns [0,10) because 10 ≤ 10. Null means pos is past every unit or a failure was
        /// logged.
        /// </summary>
        private XWordUnit FindLeftUnitImplImproved(int pos)
        {
            try
            {
                var u = units.Cast<XWordUnit>().FirstOrDefault(unit => pos <= unit.Range.End);
                if (u != null)
                {
                    if (u.Erased)
                    {
                        var next = this.GetNextNotErased(u);
                        this.DeleteUnit(u);
                        u = next;
                    }

                    return pos >= u.Range.Start ? u : this.GetPrevNotErased(u);
                }
            }
            catch (Exception e)
            {
                Log.ErrorException("Failed to find left unit", e);
            }

            return null;
        }

        private XWordUnit FindLeftUnitImpl(int pos)
        {
            var checkLeftToRight = true;

            var u = (XWordUnit)units.First;

            if (_lastSelected != null)
            {
                try
                {
                    if (!_lastSelected.Erased)
                    {
                        var r = _lastSelected.Range;
                        if (pos >= r.Start && pos < r.End)
                        {
                            return _lastSelected;
                        }

                        u = _lastSelected;
                        checkLeftToRight = pos >= r.End;
                    }
                }
                catch (Exception e)
                {
                    Log.ErrorException(string.Empty, e);
                }
            }

            if (checkLeftToRight)
            {
                while (u != null)
                {
                    if (u.Erased)
                    {
                        var next = (XWordUnit)units.Next(u);
                        this.DeleteUnit(u);
                        u = next;
                    }
                    else
                    {
                        var r = u.Range;
                        if (pos == r.End)
                        {
                            return u;
                        }
                        else if (pos < r.End)
                        {
                            return pos >= r.Start ? u : (XWordUnit)units.Prev(u);
                        }

                        u = (XWordUnit)units.Next(u);
                    }
                }
            }
            else
            {
                while (u != null)
                {
                    if (u.Erased)
                    {
                        var prev = (XWordUnit)units.Prev(u);
                        this.DeleteUnit(u);
                        u = prev;
                        continue;
                    }
                    else
                    {
                        var r = u.Range;
                        if (pos > r.Start)
                        {
                            return pos <= r.End ? u : (XWordUnit)units.Next(u);
                        }
                    }

                    u = (XWordUnit)units.Prev(u);
                }
            }

            return null;
        }

        /// <summary>
        /// Resyncs at once instead of queuing, with fading on. With no unit to the left it rechecks
        /// the head; otherwise it checks the unit after the left one. Any follow-up steps are
        /// queued only when a change is found.
        /// </summary>
        private void UpdateUnitAtPos(int pos)
        {
            var u = this.findLeftUnitAction(pos);

            if (u == null)
            {
                this.First(true);
            }
            else
            {
                this.Next(u, true);
            }
        }

        public void AddRangeToCheck(Range r)
        {
            this.rangesToCheck.AddLast(r);
        }

        /// <summary>
        /// Takes up to three ranges per call. Each range resyncs at its start and, when not
        /// collapsed, at its end. Example: range [40,60) calls UpdateUnitAtPos(40) and
        /// UpdateUnitAtPos(60).
        /// </summary>
        private void ProcessRangesToCheck()
        {
            var maxRangesCountAtOneTime = 3;

            for (; ; maxRangesCountAtOneTime--)
            {
                if (maxRangesCountAtOneTime <= 0 || !this.rangesToCheck.GetFirst(out var r))
                    return;

                var s = r.Start;
                var e = r.End;

                var sameP = s == e;

                this.UpdateUnitAtPos(s);

                if (!sameP)
                {
                    this.UpdateUnitAtPos(e);
                }
            }
        }
    }
}
