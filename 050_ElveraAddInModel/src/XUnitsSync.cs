/*
 * Keeps a list of paragraph units in step with a Word document and moves alerts between units as
 * paragraphs change. Callers post First and Next commands, or ranges through AddRangeToCheck. Each
 * DoNextUnitSyncTask call then alternates between running one queued command and re-syncing up to
 * three ranges. First and Next compare units with paragraph ranges, then keep, insert or replace
 * units. Alerts of replaced units move into the new unit or into an orphan store, which is later
 * re-attached or deleted.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;

#endregion

namespace Elvera.AddIn.Model
{
	public class XUnitsSync
	{
		#region Interface

		/// <summary>
		/// Binds three strategies once. With optimization on, invalidation calls the units'
		/// Invalidate, left-unit search uses the LINQ scan, and orphans go to the concurrent queue.
		/// With it off, invalidation does nothing and the linear search and locked list are used.
		/// </summary>
		public XUnitsSync(IXUnits units, Action<XAlert> deleteAlert, Document doc, bool isPerformanceOptimization)
		{
			this._units = units;
			this.DeleteAlert = deleteAlert;
			this._doc = doc;
			this.isPerformanceOptimization = isPerformanceOptimization;
			this.invalidateAction = this.isPerformanceOptimization ? new Action(this.InvalidateImpl) : () => { };
			this.findLeftUnitAction = this.isPerformanceOptimization ? new Func<int, XWordUnit>(this.FindLeftUnitImplImproved) : FindLeftUnitImpl;
			this.addOrphanMistakeAction = this.isPerformanceOptimization ? new Action<XAlert>(this.AddOrphanMistakeImproved) : AddOrphanMistake;
		}

		/// <summary>
		/// Builds one unit per paragraph and appends the units in document order. When a
		/// reply-email division line is found, only paragraphs starting before its end are
		/// checkable. For example, with the line ending at 500, a paragraph starting at 480 is
		/// checkable and one starting at 500 is not.
		/// </summary>
		public void CreateUnitsFromDoc(ForbiddenTextSearchType forbiddenTextSearchType)
		{
			using (Paragraphs paragraphs = this._doc.Paragraphs)
			{
				int? emailReplyDivisionLineEnd = WordDocumentUtils.FindReplyEmailDivisionLine(paragraphs, forbiddenTextSearchType);
				foreach (Paragraph p in paragraphs)
				{
					// Each paragraph wrapper is disposed after its range has been used to build
					// the unit.
					using (p)
					{
						bool unitCanBeChecked = !emailReplyDivisionLineEnd.HasValue || p.Range.Start < emailReplyDivisionLineEnd.Value;
						this._units.AddToEnd(CreateFromRange(p.Range, unitCanBeChecked));
					}
				}
			}
		}

        public bool ProcessingFinished
		{
			get { return this.processingFinished; }
		}

        /// <summary>
        /// Filled only in optimization mode; TickProcessOrphanMistakesImproved drains it one alert
        /// per call.
        /// </summary>
        public readonly ConcurrentQueue<XAlert> OrphanMistakes = new ConcurrentQueue<XAlert>();

		/// <summary>
		/// Finds the unit whose range contains pos while holding the unit-list lock for the whole
		/// walk. The walk starts from the last selected unit when that unit is not erased, and
		/// scans forward or backward depending on which side of it pos lies.
		/// </summary>
		private XWordUnit FindUnitByPos(int pos)
		{
			lock (this._units)
			{
				bool isForward = true;
				XWordUnit unit = (XWordUnit) this._units.First;
				if (this._lastSelected != null)
				{
					try
					{
						if (!this._lastSelected.Erased)
						{
							Range lastSelRange = this._lastSelected.Range;
							if (pos >= lastSelRange.Start && pos < lastSelRange.End)
							{
								return this._lastSelected;
							}
							unit = this._lastSelected;
							isForward = pos >= lastSelRange.End;
						}
					}
					catch (Exception e)
					{
						Log.ErrorException("", e);
					}
				}
				while (unit != null)
				{
					Range r = unit.Range;
					if (isForward)
					{
						// A position exactly at a unit's end resolves to the following unit when
						// that unit starts there, so the boundary between adjacent paragraphs
						// belongs to the later one. Otherwise the position stays with the current
						// unit.
						if (pos == r.End)
						{
							try
							{
								XWordUnit next = (XWordUnit) this._units.Next(unit);
								if (next != null && next.Range.Start == r.End)
								{
									return next;
								}
								return unit;
							}
							catch (Exception e)
							{
								Log.ErrorException("", e);
								return unit;
							}
						}
						// In forward mode, the first unit whose end lies past pos decides the
						// result. If pos is inside it, that unit is returned; if pos is before its
						// start, pos falls in a gap and the result is null.
						if (pos < r.End)
						{
							if (pos >= r.Start)
							{
								return unit;
							}
							return null;
						}
						unit = (XWordUnit) this._units.Next(unit);
					}
					else
					{
						// Backward mode treats ranges as half-open. The first unit starting at or
						// before pos contains it only if pos is below its end; a gap yields null.
						if (pos >= r.Start)
						{
							if (pos < r.End)
							{
								return unit;
							}
							return null;
						}
						unit = (XWordUnit) this._units.Prev(unit);
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Drops alerts already deleted elsewhere from the orphan list, then re-attaches or deletes
        /// each remaining orphan, so the list ends empty. Locks are taken orphan list first, then
        /// the deleted list.
        /// </summary>
        public void ProcessOrphanMistakes(List<XAlert> deletedMistakes)
		{
			lock (this._orphanMistakes)
			{
				lock (deletedMistakes)
				{
					foreach (XAlert mistake in deletedMistakes)
					{
						this._orphanMistakes.Remove(mistake);
					}
					deletedMistakes.Clear();
				}
				foreach (XAlert orphanAlert in this._orphanMistakes)
				{
					Log.Trace("Process orphan mistake #" + orphanAlert.Alert.id);
					Range mistakeRange = XAlertTag.GetReplacementRange(orphanAlert);
					if (mistakeRange != null)
					{
						string text = mistakeRange.Text;
						// An orphan survives only under three conditions. The text at its range
						// must still equal the alert text, and the unit holding its start must not
						// be blank. The alert must also end inside that unit, except plagiarism
						// alerts, which may run past the unit end.
						if (text != null && text.EqualsToAlertText(orphanAlert.Text))
						{
							XWordUnit unit = this.FindUnitByPos(mistakeRange.Start);
							if (unit != null && !string.IsNullOrWhiteSpace(unit.Text) && (mistakeRange.End <= unit.Range.End || orphanAlert.IsPlagiarism))
							{
								// An alert the unit refuses is deleted rather than kept as an
								// orphan.
								if (unit.AddAlert(orphanAlert, false))
								{
									continue;
								}
								orphanAlert.Delete();
								continue;
							}
							Log.Warn("DROPPING ORPHAN ALERT #" + orphanAlert.Alert.id + ": Didn't find corresponding unit for mistake or unit text has changed.");
							orphanAlert.Delete();
							continue;
						}
						Log.Debug("Delete on text changed");
						orphanAlert.Delete();
						continue;
					}
					Log.Warn("DROPPING ALERT #" + orphanAlert.Alert.id + ": Mistake doesn't have a range.");
					orphanAlert.Delete();
				}
				this._orphanMistakes.Clear();
			}
		}
		
		/// <summary>
		/// Handles at most one queued orphan per call and skips alerts already deleted. A COM
		/// failure re-queues the alert for a later call. Any other failure drops it from the queue
		/// without deleting it.
		/// </summary>
		public void TickProcessOrphanMistakesImproved()
		{
			XAlert orphanAlert;
			if (OrphanMistakes.TryDequeue(out orphanAlert))
			{
				if (orphanAlert.IsDeleted)
				{
					return;
				}

				Log.Trace("Process orphan mistake #" + orphanAlert.Alert.id);
				try
				{
					Range mistakeRange = XAlertTag.GetReplacementRange(orphanAlert);
					if (mistakeRange != null)
					{
						string text = mistakeRange.Text;
						if (text != null && text.EqualsToAlertText(orphanAlert.Text))
						{
							XWordUnit unit = this.FindUnitByPos(mistakeRange.Start);
							if (unit != null && !string.IsNullOrWhiteSpace(unit.Text) && (mistakeRange.End <= unit.Range.End || orphanAlert.IsPlagiarism))
							{
								if (!unit.AddAlert(orphanAlert, false))
								{
									orphanAlert.Delete();
								}
							}
							else
							{
								Log.Warn("DROPPING ORPHAN ALERT #" + orphanAlert.Alert.id + ": Didn't find corresponding unit for mistake or unit text has changed.");
								orphanAlert.Delete();
							}
						}
						else
						{
							Log.Debug("Delete on text changed");
							orphanAlert.Delete();
						}
					}
					else
					{
						Log.Warn("DROPPING ALERT #" + orphanAlert.Alert.id + ": Mistake doesn't have a range.");
						orphanAlert.Delete();
					}
				}
				catch (COMException ex)
				{
					Log.Error("Failed to process orphan mistake #" + orphanAlert.AlertId + ". Retrying later...", ex);
					OrphanMistakes.Enqueue(orphanAlert);
				}
				catch (Exception ex)
				{
					Log.Error("Failed to process orphan mistake #" + orphanAlert.AlertId + ". Ignoring alert.", ex);
				}
			}
		}

		/// <summary>
		/// A fading Next is skipped if a Next for the same unit is already queued, so repeated
		/// requests do not pile up. Non-fading commands are always queued. Queuing marks processing
		/// as unfinished.
		/// </summary>
		public void PostCommandNext(XWordUnit prevUnit, bool fading)
		{
			if (fading && this.commandsQueue.ContainsCommands(prevUnit, UnitSyncActions.Next))
			{
				return;
			}
			this.processingFinished = false;
			this.commandsQueue.Enqueue(new UnitSyncCommand(prevUnit, UnitSyncActions.Next, fading));
		}

		/// <summary>
		/// Same deduplication as PostCommandNext, except that any queued First counts as a
		/// duplicate.
		/// </summary>
		public void PostCommandFirst(bool fading)
		{
			if (fading && this.commandsQueue.ContainsCommands(UnitSyncActions.First))
			{
				return;
			}
			this.processingFinished = false;
			this.commandsQueue.Enqueue(new UnitSyncCommand(null, UnitSyncActions.First, fading));
		}

		#endregion

		#region private methods

		private XWordUnit CreateFromRange(Range r, bool isCheckingAllowed = true)
		{
			return new XWordUnit(this._units, r, isCheckingAllowed);
		}

		/// <summary>
		/// Each alert on fromUnit is either deleted, placed in toUnit at a recomputed offset, or
		/// handed to the orphan store. The alerts are copied under the lock and then removed one at
		/// a time, so the lock is not held across the document calls.
		/// </summary>
		private void MoveMistakes(XUnit fromUnit, XWordUnit toUnit)
		{
			XAlert[] alerts;
			lock (fromUnit.Alerts)
			{
				alerts = fromUnit.Alerts.ToArray();
			}
			Range newUnitRange = toUnit.Range.Duplicate;
			try
			{
				int rangeStart = newUnitRange.Start;
				int rangeEnd = newUnitRange.End;
				foreach (XAlert m in alerts)
				{
					lock (fromUnit.Alerts)
					{
						fromUnit.Alerts.Remove(m);
					}
					m.Unit = null;
					Range replacementRange = XAlertTag.GetReplacementRange(m);
					Range highlightRange = XAlertTag.GetHighlightRange(m);
					// Deletes an alert whose range is gone, or whose replacement and highlight
					// text are both empty. It also deletes one whose text no longer matches:
					// plagiarism alerts need only a matching prefix, and updatable alerts are
					// compared only when ignored. All other alerts must match both replacement and
					// highlight text. Ignored alerts are also deleted when the character after
					// their range differs from the recorded one.
					if (replacementRange == null
						|| (string.IsNullOrEmpty(replacementRange.Text) && string.IsNullOrEmpty(highlightRange.Text))
						|| (m.IsPlagiarism && !replacementRange.Text.StartsWithAlertText(m.Text))
						|| (m.IsUpdatable && m.IsIgnored
							&& (!replacementRange.Text.EqualsToAlertText(m.Text) || this.IsRightCharChanged(replacementRange, m.RightCharAfterChange)))
						|| (!m.IsPlagiarism && !m.IsUpdatable
							&& (!replacementRange.Text.EqualsToAlertText(m.Text) || !highlightRange.Text.EqualsToAlertText(m.HighlightText)
								|| (m.IsIgnored && (this.IsRightCharChanged(replacementRange, m.RightCharAfterChange) || this.IsRightCharChanged(highlightRange, m.RightCharHighlightAfterChange))))))
					{
						DeleteAlert(m);
					}
					else
					{
						int mistakeStart = replacementRange.Start;
						// Kept in toUnit only if toUnit is not blank and the alert starts inside
						// its range. The alert must also end inside the range, except plagiarism
						// alerts, which may extend past the end.
						if (!string.IsNullOrWhiteSpace(toUnit.Text) && mistakeStart >= rangeStart && (replacementRange.End <= rangeEnd || m.IsPlagiarism))
						{
							// Shrinking the duplicate to end at the alert start makes its text
							// length the alert's offset within the unit. For example, twelve
							// characters of text between the unit start and the alert start give
							// an offset of 12, and an empty span gives 0.
							newUnitRange.End = mistakeStart;
							string rangeText = newUnitRange.Text;
							if (!string.IsNullOrEmpty(rangeText))
							{
								m.MoveToReplacementStart(rangeText.Length);
							}
							else
							{
								m.MoveToReplacementStart(0);
							}
							toUnit.AddMistakeWithoutCheck(m);
						}
						else
						{
							this.addOrphanMistakeAction(m);
						}
					}
				}
			}
			finally
			{
				// Only the duplicate created here is disposed, not toUnit's own range.
				if (newUnitRange != null)
				{
					newUnitRange.Dispose();
				}
			}
		}

		private void AddOrphanMistake(XAlert m)
		{
			lock (this._orphanMistakes)
			{
				this._orphanMistakes.Add(m);
			}
		}

		private void AddOrphanMistakeImproved(XAlert m)
		{
			this.OrphanMistakes.Enqueue(m);
		}

		/// <summary>
		/// Reports a change only when both the current and the recorded character are known and
		/// differ. A null on either side counts as unchanged.
		/// </summary>
		private bool IsRightCharChanged(Range mr, char? rightCharAfterChange)
		{
			char? rc = GetRightCharFromRange(mr);
			return rc != null && rightCharAfterChange != null && rc != rightCharAfterChange;
		}

		/// <summary>
		/// Reads the character after range by extending a duplicate one character and taking its
		/// last character. '\0' means the end could not move, as at the end of the story. Null
		/// means there is no range, no text, or an error occurred.
		/// </summary>
		public static char? GetRightCharFromRange(Range range)
		{
			char? rc;
			try
			{
				if (range == null || range.Text == null)
				{
					return null;
				}
				using (Range r = range.Duplicate)
				{
					if (r.MoveEnd(WdUnits.wdCharacter) == 0)
					{
						return '\0';
					}
					string text = r.Text;
					rc = !string.IsNullOrEmpty(text) ? text[text.Length - 1] : (char?) null;
				}
			}
			catch (Exception e)
			{
				Log.Error(e);
				return null;
			}
			return rc;
		}

		/// <summary>
		/// Re-syncs the head of the unit list with the first paragraph that has text in the main
		/// story. Erased head units are deleted first. The first unit is then kept if its start and
		/// text match, or a new unit is prepended if the paragraph lies wholly before it. Otherwise
		/// a new unit replaces it and takes over its alerts. With no such paragraph, all units and
		/// their alerts are deleted.
		/// </summary>
		private void First(bool fading)
		{
			Range textRange = GetFirstUnit(this._doc.StoryRanges[WdStoryType.wdMainTextStory]);
			if (textRange != null)
			{
				XWordUnit unitBefore = null;
				int textStart = textRange.Start;
				int textEnd = textRange.End;
				// An empty first range, whose start equals its end, leaves the list untouched.
				if (textStart < textEnd)
				{
					XWordUnit first = (XWordUnit) this._units.First;
					while (first != null && first.Erased)
					{
						this.DeleteUnit(first);
						first = (XWordUnit) this._units.First;
					}
					if (first == null)
					{
						XWordUnit unit = this.CreateFromRange(textRange);
						this._units.AddFirst(unit);
						PostCommandNext(unit, fading);
						return;
					}
					Range firstChanges = first.Range;
					int unitStart = firstChanges.Start;
					if (textStart == unitStart)
					{
						string unitText = null;
						try
						{
							unitText = firstChanges.Text;
						}
						catch
						{
						}
						// An unchanged first unit ends a fading pass here, while a non-fading pass
						// continues to the next unit.
						if (textRange.Text == first.Text && unitText == first.Text)
						{
							if (!fading)
							{
								PostCommandNext(first, fading);
							}
							return;
						}
					}
					else if (textStart < unitStart && textEnd <= unitStart)
					{
						unitBefore = this.CreateFromRange(textRange);
						this._units.AddFirst(unitBefore);
						PostCommandNext(unitBefore, fading);
						return;
					}
					XWordUnit o = unitBefore ?? this.CreateFromRange(textRange);
					this.MoveMistakes(first, o);
					this._units.AddFirst(o);
					this.DeleteUnit(first);
					PostCommandNext(o, fading);
				}
			}
			else
			{
				this._units.DeleteAll(this.DeleteAlert);
			}
		}

		/// <summary>
		/// Deleting an erased successor unlinks it, so asking again for prevUnit's next returns the
		/// unit after it.
		/// </summary>
		private XWordUnit GetNextNotErased(XWordUnit prevUnit)
		{
			XWordUnit next = (XWordUnit)this._units.Next(prevUnit);
			while (next != null && next.Erased)
			{
				this.DeleteUnit(next);
				next = (XWordUnit)this._units.Next(prevUnit);
			}
			return next;
		}

		private XWordUnit GetPrevNotErased(XWordUnit prevUnit)
		{
			XWordUnit prev = (XWordUnit)this._units.Prev(prevUnit);
			while (prev != null && prev.Erased)
			{
				this.DeleteUnit(prev);
				prev = (XWordUnit)this._units.Prev(prevUnit);
			}
			return prev;
		}

		/// <summary>
		/// Walks back at most 100 paragraphs toward the story start, then forward at most 100 past
		/// paragraphs with empty text. Returns null for a null story, a story without paragraphs, a
		/// paragraph with null text, or any error.
		/// </summary>
		public static Range GetFirstUnit(Range storyRange)
		{
			try
			{
				if (storyRange != null)
				{
					Range curr = null;
					Paragraphs paragraphs = storyRange.Paragraphs;
					if (paragraphs.Count > 0)
					{
						curr = paragraphs.First.Range;
						int i = 100;
						Range prevParagraph;
						while ((prevParagraph = curr.Previous(WdUnits.wdParagraph, 1)) != null && prevParagraph.Text != null
						       && i > 0)
						{
							curr = prevParagraph;
							i--;
						}
						if (curr != null)
						{
							i = 100;
							while (string.IsNullOrEmpty(curr.Text) && ((prevParagraph = curr.Next(WdUnits.wdParagraph, 1)) != null && i > 0))
							{
								curr = prevParagraph;
								i--;
							}
						}
						if (curr.Text == null)
						{
							return null;
						}
					}
					return curr;
				}
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
			return null;
		}

		public static Range GetNextUnit(Range x)
		{
			return x.Next(WdUnits.wdParagraph);
		}

		/// <summary>
		/// Syncs the unit after currUnit. A deleted or text-changed currUnit restarts from its
		/// predecessor, or from First if it has none. Otherwise the next paragraph is compared with
		/// the next live unit, and a missing unit is created. A matching unit is kept, a paragraph
		/// lying wholly before the unit gets a new unit, and a mismatch replaces the unit along
		/// with its alerts. Each step posts at most one further command, so a pass advances one
		/// paragraph per command.
		/// </summary>
		private void Next(XWordUnit currUnit, bool fading)
		{
			if (currUnit == null)
			{
				throw new Exception("null in Next");
			}
			if (currUnit.Deleted)
			{
				XWordUnit prevUnit = (XWordUnit)this._units.Prev(currUnit);
				if (prevUnit == null)
				{
					this.PostCommandFirst(fading);
					return;
				}
				this.PostCommandNext(prevUnit, fading);
				return;
			}
			else
			{
				if (currUnit.TextChanged)
				{
					XWordUnit prevUnit = (XWordUnit)this._units.Prev(currUnit);
					if (prevUnit == null)
					{
						this.PostCommandFirst(fading);
						return;
					}
					this.PostCommandNext(prevUnit, fading);
					return;
				}
				else
				{
					XWordUnit nextUnit = this.GetNextNotErased(currUnit);
					Range nextDoc = GetNextUnit(currUnit.Range);
					if (nextUnit == null && nextDoc != null)
					{
						XWordUnit unit = this.CreateFromRange(nextDoc);
						this._units.InsertAfter(currUnit, unit);
						this.PostCommandNext(unit, fading);
						return;
					}
					if (nextUnit != null)
					{
						// In optimization mode, a next unit lying wholly inside currUnit's range
						// has its alerts moved into currUnit and is removed. The same unit is then
						// examined again.
						if (this.isPerformanceOptimization && nextUnit.Range.Start >= currUnit.Range.Start && nextUnit.Range.End <= currUnit.Range.End)
						{
							this.MoveMistakes(nextUnit, currUnit);
							this.DeleteUnit(nextUnit);
							this.PostCommandNext(currUnit, fading);
							return;
						}
						if (nextDoc != null)
						{
							Range nextUnitRange = nextUnit.Range;
							int unitStart = nextUnitRange.Start;
							int unitEnd = nextUnitRange.End;
							int docStart = nextDoc.Start;
							int docEnd = nextDoc.End;
							if (docStart == unitStart)
							{
								// An unchanged next unit ends a fading pass, while a non-fading
								// pass continues from it.
								if (nextUnit.IsTextEqual(nextDoc) && !nextUnit.TextChanged)
								{
									if (!fading)
									{
										this.PostCommandNext(nextUnit, false);
									}
									return;
								}
							}
							else if (docStart < unitStart && docEnd <= unitStart)
							{
								XWordUnit next = this.CreateFromRange(nextDoc);
								this._units.InsertAfter(currUnit, next);
								this.PostCommandNext(next, fading);
								return;
							}
							XWordUnit newUnit = this.CreateFromRange(nextDoc);
							this.MoveMistakes(nextUnit, newUnit);
							this.DeleteUnit(nextUnit);
							this._units.InsertAfter(currUnit, newUnit);
							this.PostCommandNext(newUnit, fading);
							return;
						}
						// With no further paragraph in the document, every unit after currUnit
						// gives its alerts to currUnit and is removed, and no command is posted.
						do
						{
							this.MoveMistakes(nextUnit, currUnit);
							this.DeleteUnit(nextUnit);
							nextUnit = (XWordUnit)this._units.Next(currUnit);
						} while (nextUnit != null);
						return;
					}
				}
			}
		}

		/// <summary>
		/// The unit's alerts are deleted through the DeleteAlert callback before the unit is
		/// unlinked from the list.
		/// </summary>
		private void DeleteUnit(XWordUnit s)
		{
			s.Delete(this.DeleteAlert);
			this._units.Remove(s);
		}

		/// <summary>
		/// Clears the queued commands, the orphan list and the pending ranges, but not the
		/// concurrent orphan queue. The next task step runs a command rather than ranges.
		/// </summary>
		public void Reset()
		{
			this.processingFinished = false;
			this._orphanMistakes.Clear();
			this._rangesToCheck = new XRangesToCheck();
			this.commandsQueue.Clear();
			this._processRanges = false;
		}

		/// <summary>
		/// Volatile so ProcessingFinished reads the latest write without locking.
		/// </summary>
		private volatile bool processingFinished;

		#endregion

		#region Nested type: UnitSyncComamnd

		/// <summary>
		/// A queued request: which action to run, the unit a Next continues from (null for First),
		/// and whether the pass is fading.
		/// </summary>
		private class UnitSyncCommand
		{
			public UnitSyncCommand(XWordUnit unit, UnitSyncActions action, bool fading)
			{
				this.Action = action;
				this.Unit = unit;
				this.Fading = fading;
			}

			public UnitSyncActions Action { get; private set; }
			public bool Fading { get; private set; }
			public XWordUnit Unit { get; private set; }
		}

		#endregion

		#region Nested type: UnitSyncCommandsQueue

		/// <summary>
		/// Every operation locks the queue instance itself, so enqueueing, dequeuing and the
		/// duplicate checks never interleave.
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
					LinkedListNode<UnitSyncCommand> first = this.commands.First;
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

			public bool ContainsCommands(params UnitSyncActions[] actions)
			{
				lock (this)
				{
					for (LinkedListNode<UnitSyncCommand> cur = this.commands.First; cur != null; cur = cur.Next)
					{
						foreach (UnitSyncActions action in actions)
						{
							if (action == cur.Value.Action)
							{
								return true;
							}
						}
					}
					return false;
				}
			}

			/// <summary>
			/// Units are matched by reference; only commands for that exact unit with one of the
			/// given actions count.
			/// </summary>
			public bool ContainsCommands(XUnit u, params UnitSyncActions[] actions)
			{
				lock (this)
				{
					for (LinkedListNode<UnitSyncCommand> cur = this.commands.First; cur != null; cur = cur.Next)
					{
						if (cur.Value.Unit == u)
						{
							foreach (UnitSyncActions action in actions)
							{
								if (action == cur.Value.Action)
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
					StringBuilder sb = new StringBuilder();
					for (LinkedListNode<UnitSyncCommand> cur = this.commands.First; cur != null; cur = cur.Next)
					{
						sb.Append(cur.Value.ToString());
						sb.Append(" ");
					}
					return sb.ToString();
				}
			}
		}

		#endregion

		#region Nested type: UnitSyncActions

		private enum UnitSyncActions
		{
			First,
			Next
		}

		#endregion

		#region Properties

		public IXUnits Units
		{
			get { return this._units; }
		}

		private IXUnits _units;
		private UnitSyncCommandsQueue commandsQueue = new UnitSyncCommandsQueue();
		private Document _doc;
		private List<XAlert> _orphanMistakes = new List<XAlert>();
		private bool _processRanges;
		private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger<XUnitsSync>();
		private readonly Action<XAlert> DeleteAlert;
		private readonly Action invalidateAction;
		private readonly Func<int, XWordUnit> findLeftUnitAction;
		private readonly Action<XAlert> addOrphanMistakeAction;
		private XWordUnit _lastSelected;
		private XRangesToCheck _rangesToCheck = new XRangesToCheck();
		private readonly bool isPerformanceOptimization;

		public bool Active { get; set; }

		#endregion

		/// <summary>
		/// Runs one step per call while Active, alternating between up to three ranges to check and
		/// one queued command. An exception is rethrown only if the object is still Active. After
		/// each step, processingFinished becomes true when no command is queued. Invalidate runs
		/// once, on the change from unfinished to finished.
		/// </summary>
		public void DoNextUnitSyncTask()
		{
			if (this.Active)
			{
				bool finished;
				try
				{
					if (this._processRanges)
					{
						this.ProcessRangesToCheck();
					}
					else
					{
						UnitSyncCommand cmd = this.commandsQueue.Dequeue();
						if (cmd != null)
						{
							this.processingFinished = false;
							switch (cmd.Action)
							{
								case UnitSyncActions.First:
									this.First(cmd.Fading);
									break;
								case UnitSyncActions.Next:
									this.Next(cmd.Unit, cmd.Fading);
									break;
							}
						}
					}
					// The toggle flips only after a step succeeds, so a failed step is attempted
					// again as the same kind.
					this._processRanges = !this._processRanges;
				}
				catch
				{
					if (this.Active)
					{
						throw;
					}
				}
				finished = this.processingFinished;
				this.processingFinished = !this.commandsQueue.ContainsCommands(UnitSyncActions.First, UnitSyncActions.Next);
				if (finished != this.processingFinished && this.processingFinished)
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
			this._units.Invalidate();
		}

		/// <summary>
		/// Takes the first unit whose end is at or after pos, replacing an erased one with the next
		/// live unit. If pos lies before that unit's start, the previous live unit is returned,
		/// which is the unit to the left of the gap. Errors yield null.
		/// </summary>
		private XWordUnit FindLeftUnitImplImproved(int pos)
		{
			try
			{
				XWordUnit unit = this._units.Cast<XWordUnit>().FirstOrDefault(x => pos <= x.Range.End);

				if (unit != null)
				{
					if (unit.Erased)
					{
						XWordUnit next = this.GetNextNotErased(unit);
						DeleteUnit(unit);
						unit = next;
					}

					return pos >= unit.Range.Start ? unit : GetPrevNotErased(unit);
				}
			}
			catch (Exception e)
			{
				Log.ErrorException("Failed to find left unit", e);
			}

			return null;
		}

		/// <summary>
		/// Linear search from the last selected unit or the list head, deleting erased units it
		/// passes. A position equal to a unit's end counts as inside it. A position in a gap yields
		/// the unit before it when scanning forward, and the unit after it when scanning backward.
		/// </summary>
		private XWordUnit FindLeftUnitImpl(int pos)
		{
			bool isForward = true;
			XWordUnit fromU = (XWordUnit)this._units.First;
			if (this._lastSelected != null)
			{
				try
				{
					if (!this._lastSelected.Erased)
					{
						Range lastSelRange = this._lastSelected.Range;
						if (pos >= lastSelRange.Start && pos < lastSelRange.End)
						{
							return this._lastSelected;
						}
						fromU = this._lastSelected;
						isForward = pos >= lastSelRange.End;
					}
				}
				catch (Exception e)
				{
					Log.ErrorException("", e);
				}
			}
			if (isForward)
			{
				while (fromU != null)
				{
					if (fromU.Erased)
					{
						XWordUnit next = (XWordUnit) this._units.Next(fromU);
						this.DeleteUnit(fromU);
						fromU = next;
						continue;
					}
					Range r = fromU.Range;
					if (pos == r.End)
					{
						return fromU;
					}
					if (pos < r.End)
					{
						if (pos >= r.Start)
						{
							return fromU;
						}
						return (XWordUnit) this._units.Prev(fromU);
					}
					fromU = (XWordUnit) this._units.Next(fromU);
				}
			}
			else
			{
				while (fromU != null)
				{
					if (fromU.Erased)
					{
						XWordUnit prev = (XWordUnit) this._units.Prev(fromU);
						this.DeleteUnit(fromU);
						fromU = prev;
						continue;
					}
					else
					{
						Range r = fromU.Range;
						if (pos > r.Start)
						{
							if (pos <= r.End)
							{
								return fromU;
							}
							return (XWordUnit) this._units.Next(fromU);
						}
					}
					fromU = (XWordUnit) this._units.Prev(fromU);
				}
			}
			return null;
		}

		/// <summary>
		/// If no unit is found, sync restarts with First; otherwise Next re-checks from the unit
		/// found. Both run as fading passes, so unchanged units stop the walk early.
		/// </summary>
		private void UpdateUnitAtPos(int pos)
		{
			XWordUnit currUnit = this.findLeftUnitAction(pos);
			if (currUnit == null)
			{
				this.First(true);
			}
			else
			{
				this.Next(currUnit, true);
			}
		}

		public void AddRangeToCheck(Range r)
		{
			this._rangesToCheck.AddLast(r);
		}

		/// <summary>
		/// Takes up to three ranges per call. A collapsed range, with start equal to end, is synced
		/// once at its start; other ranges are synced at both start and end.
		/// </summary>
		private void ProcessRangesToCheck()
		{
			XRange range = null;
			for (int i = 3; i > 0 && this._rangesToCheck.GetFirst(out range); i--)
			{
				int start = range.Start;
				int end = range.End;
				bool isSelection = start == end;
				this.UpdateUnitAtPos(start);
				if (!isSelection)
				{
					this.UpdateUnitAtPos(end);
				}
			}
		}
	}
}
