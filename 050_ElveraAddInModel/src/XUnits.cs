using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Api.Data;
using Elvera.Batteries;
using Elvera.Logging;
using LanguageExt;
using NetOffice.WordApi;
using static LanguageExt.Prelude;

namespace Elvera.AddIn.Model
{
	/// <summary>
	/// Список юнитов, проиндексированный по их позиции в списке
	/// </summary>
	public class XUnits : XUnitList, IXUnits
	{
		public int CurrentCheckRevision { get; set; }
		private IXUnitList currentUnitsSynced;
		public Dictionary<int, IXUnitList> revisions = new Dictionary<int, IXUnitList>(10);//все ревизии: того что было отправлено и того, по чему приняли ответ
		private List<int> _revisionsToDelete = new List<int>(10);
		private readonly SortedList<int, IEnumerable<CapiTextOperation>> revisionTextOperations = new SortedList<int, IEnumerable<CapiTextOperation>>();
		private readonly SortedSet<int> revisionTextOpsToDelete = new SortedSet<int>();
		public IEnumerable<CapiTextOperation> CurrentTextOperations { get; set; }
		private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger<XUnits>();

		public bool CheckFinished
		{
			get
			{
				lock (this)
				{
					// This is also true when no revisions are stored.
					bool finished = true;
					foreach (int rev in revisions.Keys)
						if (!_revisionsToDelete.Contains(rev))
							finished = false;
					return finished;
				}
			}
		}

		public XUnits()
		{//начинать нужно с -1, чтобы первая ревизия, к которой обращаемся, была равна 0
			CurrentCheckRevision = -1;
		}

		[Obsolete("Inject IXUnits in a class constructor if this dependency is needed.")]
		public static IXUnits Create() => new XUnits();

		public void ClearRevisions()
		{
			lock (this)
			{
				CurrentCheckRevision = -1;
				revisions.Clear();
				_revisionsToDelete.Clear();
				revisionTextOperations.Clear();
				revisionTextOpsToDelete.Clear();
			}
		}

		public void OnFinishedRevision(int rev)
		{
			lock (this)
			{
				_revisionsToDelete.Add(rev);
				_revisionsToDelete.Sort();
				// At least two revisions are always kept, so a later diff still has a base. The
				// oldest finished ones go first.
				while (revisions.Count > 2 && _revisionsToDelete.Count > 0)
				{
					revisions.Remove(_revisionsToDelete[0]);
					_revisionsToDelete.RemoveAt(0);
				}
			}
		}

		public void OnFinishedAlertsToAddRevision(int rev)
		{
			lock (this)
			{
				revisionTextOpsToDelete.Add(rev);
				// Finished revisions are dropped only in order, while the smallest finished one is
				// not above the oldest stored key. With ops stored for 3, 4 and 5, finishing 4
				// removes nothing; finishing 3 then removes 3 and 4, and 5 stays.
				while (revisionTextOperations.Count > 0 && revisionTextOpsToDelete.Count > 0 && revisionTextOperations.Keys.First() >= revisionTextOpsToDelete.Min)
				{
					var toDelete = revisionTextOpsToDelete.Min;
					revisionTextOperations.Remove(toDelete);
					revisionTextOpsToDelete.Remove(toDelete);
					// Each dropped op set also marks its unit revision as finished, so both stores
					// shrink together.
					OnFinishedRevision(toDelete);
				}
			}
		}

		public void DeleteAllMultirangeAlerts(Action<IMultirangeAlert> deleteMultirangeAlert)
		{
			lock (this)
			{
				foreach (XUnit unit in units)
					unit.CleanupSelf(deleteMultirangeAlert);
				units.Clear();
			}
		}

		/// <summary>
		/// Go back as low as possible in time to the revisions until found, in case we delete some in between
		/// </summary>
		private IXUnitList GetPrevSentRevision(int currentCheckRevision, out int prevRevisionNumber)
		{
			// If no revision is found, prevRevisionNumber ends as -1 and null is returned.
			int i = currentCheckRevision;
			for (; i >= 0; i--)
				if (revisions.TryGetValue(i, out var result))
				{
					prevRevisionNumber = i;
					return result;
				}

			prevRevisionNumber = i;
			return null;
		}

		/// <summary> Create new revision </summary>
		public Option<XTextDiff> NewRevision()
		{
			lock (this)
			{
				IXUnitList curRevision = Copy();//это значение будет хранится в списке, потом может менятся если мы накладываем изменения от ответа, но прежнее значение тоже нужно сохранить для следующих вычислений
				var diff = GetXTextDiff(curRevision, CurrentCheckRevision);
				// Nothing changed, so the revision number is not advanced.
				if (diff == null)
				{
					RecheckNeeded = false;
					return None;
				}
				
				// The number is raised only after the diff, which looks up bases from the old
				// number.
				CurrentCheckRevision++;
				diff.Rev = CurrentCheckRevision;
				revisions[CurrentCheckRevision] = curRevision;
				revisionTextOperations[CurrentCheckRevision] = diff.TextOperations;
				// Pending edits are now part of this revision's ops.
				CurrentTextOperations = null;
				currentUnitsSynced = curRevision;
				RecheckNeeded = false;
				
				return Some(diff);
			}
		}

		private XTextDiff GetXTextDiff(IXUnitList pl, int currentCheckRevision)
		{
			XTextDiff diff;
			var prevRevision = GetPrevSentRevision(currentCheckRevision, out _);
			if (prevRevision != null)
				diff = pl.Diff(prevRevision);
			else
			{//первый запрос
				diff = new XTextDiff(XUnitList.Factory) {Start = 0};
				foreach (XUnit unit in pl)
				{
					diff.AddUnit(unit);
					// End is the total text length. For units of 5 and 7 chars it is 12.
					diff.End += unit.Text.Length;
				}
				diff.AddTextOperation(CapiTextOperation.CreateReplacing(0, "", diff.Text));
			}

			return diff;
		}

		public XTextDiff NewRevisionPlagiarism(int? relatedRevision = null)
		{
			lock (this)
			{
				var relatedRev = relatedRevision ?? CurrentCheckRevision;
				var relatedRevision1 = GetPrevSentRevision(relatedRev, out var relatedRevisionNumber);
				var textDiff = new XTextDiff(XUnitList.Factory);
				if(relatedRevision1!=null)
					foreach (XUnit unit in relatedRevision1)
						textDiff.AddUnit(unit);
				// This takes a revision number but stores no units or ops for it.
				CurrentCheckRevision++;
				textDiff.Rev = CurrentCheckRevision;
				textDiff.RelatedRevision = relatedRevisionNumber;
				textDiff.IsPlagiarism = true;
				PlagiarismTextDiff = textDiff;
				
				return textDiff;
			}
		}

		public XTextDiff PlagiarismTextDiff { get; private set; }

		/// <summary>
		/// Синхронизировали алерты с ответом и атомарно изменили {<see cref="RecheckNeeded"/>: ~>false}
		/// </summary>
		public bool SyncReceivedAlertThreadSafe(IAlert alert, Func<bool> unitSyncFinished)
		{
			if (!(alert is XAlert xAlert))
				return true;
			List<KeyValuePair<int, IEnumerable<CapiTextOperation>>> revisionOps;
			bool syncFinished;
			bool noTextOps;
			IXUnitList units = null;
			// The state is read under the lock, but the transform below runs outside it on the
			// copied lists.
			lock (this)
			{
				// These are the text ops of every revision sent after the one the alert was
				// computed on, applied to move it onto newer text. With alert rev 2 and ops stored
				// for 2, 3 and 4, ops 3 and 4 are applied and SyncRev becomes 4.
				revisionOps = revisionTextOperations.Where(pair => pair.Key > xAlert.Rev).ToList();
				syncFinished = unitSyncFinished();
				noTextOps = CurrentTextOperations == null;
				// Units are copied only when the document is synced and has no unsent edits.
				// Otherwise the alert is accepted without a unit check.
				if (syncFinished && noTextOps)
					units = currentUnitsSynced.Copy();
			}

			var exitRevisionsOp = revisionOps.Select(pair => pair.Value).SelectMany(Func.Self).ToList();

			var lastAfter = revisionOps.Any() ? revisionOps.Last().Key : xAlert.Rev;
			var changedAnyText = xAlert.Transform(exitRevisionsOp);
			xAlert.SyncRev = lastAfter;
			
			return !(syncFinished && noTextOps) || SyncAlertAndCheckForChanges(alert, units, changedAnyText);
		}

		private bool SyncAlertAndCheckForChanges(IAlert alert, IXUnitList unitsCopy, bool isAlertTextChanged)
		{
			if (!SyncAlert(alert, unitsCopy))
				return false;

			// If the transform changed alert text and the alert can't be updated, it is rejected.
			// A plagiarism alert is kept only when its original text still starts with the context
			// text.
			if (isAlertTextChanged && !alert.IsUpdatable)
			{
				if (!alert.IsPlagiarism ||
				    ((IMultirangeAlert)alert).Context.Text.Length > ((IMultirangeAlert)alert).Context.OriginalText.Length ||
				    !((IMultirangeAlert)alert).Context.OriginalText.Substring(0, ((IMultirangeAlert)alert).Context.Text.Length).EqualsToAlertText(((IMultirangeAlert)alert).Context.Text))
				{
					Logger.Warn("ALERT UNIT NOT FOUND for #" + alert.AlertId + ": Document text doesn't match alert text");
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Обновили алерты в соответствии с такими же в ревизии с последней синхронизации (которую храним).
		/// Если все хорошо, то поправлять в ответе нечего, достаточно синхронизировать его с последней ревью.
		/// </summary>
		/// <returns>false - ложный алерт</returns>
		public bool SyncFoundAlert(IAlert alert)
		{
			if (!(alert is XAlert xAlert))
				return true;
			// Unsent edits since the last revision are applied after the sent ones, so the alert
			// lands on the document's current text.
			var exitRevisionsOp = revisionTextOperations.Where(pair => pair.Key > xAlert.SyncRev).
				Select(pair => pair.Value).SelectMany(Func.Self).ToList();//Высчитали новые тексты для мультирейнджа, что бы в дальнейшем можно было проверять, что текст алерта и текст в документе совпадают.

			if (CurrentTextOperations != null)
				exitRevisionsOp.AddRange(CurrentTextOperations);
			// With nothing to apply, the alert is accepted without matching it to units.
			if (exitRevisionsOp.Any())
			{
				var changedAnyText = xAlert.Transform(exitRevisionsOp);
				return SyncAlertAndCheckForChanges(alert, null, changedAnyText);
			}

			return true;
		}

		/// <summary>
		/// Сопоставляет диапазоны алерта с юнитами.
		/// </summary>
		/// <param name="alert"></param>
		/// <param name="units">Если передан, то юниты сопоставляются не с текущими, а указанными.</param>
		/// <returns> Если юнит не найден в документе false </returns>
		private bool SyncAlert(IAlert alert, IXUnitList units = null)
		{
			var unitsLocal = units ?? this;
			return ((IMultirangeAlert)alert).GetAllMultirangeAlerts().All(mra =>
			{
				// Every range is placed relative to the unit of the earliest range. With ranges at
				// global 100 and 108 and that unit starting at 90, local starts are 10 and 18.
				var alertStart = mra.GetAllAlertRanges().Min(ar => ar.GlobalStart);
				var alertUnit = unitsLocal.GetUnitForPosition(alertStart, out var localStart);
				if (alertUnit == null)
				{
					Logger.Warn("ALERT UNIT NOT FOUND for #" + alert.AlertId + ": Alert coordinates don't fit into any unit from the revision.");
					XAlert.SetAlertRangeUnit(mra, null);
					return false;
				}

				// All stops at the first failing multirange, so later ones are left unsynced.
				var deal = mra.GetAllAlertRanges().All(ar => SyncAlertRange(alert, ar, localStart + (ar.GlobalStart - alertStart), alertUnit.Text));

				// A failed multirange gets no unit, so adding and similarity lookup skip it.
				XAlert.SetAlertRangeUnit(mra, deal ? alertUnit : null);
				return deal;
			});
		}

		/// <summary>
		/// У заменяемого алерта может быть другой рейндж по размеру, но с тем же текстом - его не обновляем (It may update the text in the existing range, but doesn't update the range).
		/// </summary>
		private bool SyncAlertRange(IAlert alert, IAlertRange alertRange, int localStart, string unitText)
		{
			// A range running past its unit is allowed only for plagiarism alerts, whose text is
			// then read from the whole document.
			if (localStart + alertRange.Length > unitText.Length)
			{
				if (!alert.IsPlagiarism)
				{
					Logger.Warn("ALERT UNIT NOT FOUND for #" + alert.AlertId + " (multy unit): Document text doesn't match alert text");
					return false;
				}
				var newText = GetFullText().Substring(alertRange.GlobalStart, alertRange.Length);
				alertRange.UpdateText(newText);
			}
			else
			{
				var newText = unitText.Substring(localStart, alertRange.Length);
				alertRange.UpdateText(newText);//update must be made before Allign start
			}

			alertRange.MoveToStart(localStart);
			return true;
		}

		public Option<IAlert> FindSimilarAlert(IAlert newAlert)
		{
			var similarAlert = ((IMultirangeAlert)newAlert).GetAllMultirangeAlerts().Select(FindSimilarMultirangeAlert).FirstOrDefault(isSome);
			return similarAlert.Map(multirange => multirange.ParentAlert);
		}

		private Option<IMultirangeAlert> FindSimilarMultirangeAlert(IMultirangeAlert multirangeAlert)
		{
			var xunit = XAlert.GetAlertRangeUnit(multirangeAlert);
			if (xunit == null)
				return None;
			var result = xunit.MultiRangeAlerts.Select(ma =>
				ma.SimilarTo(multirangeAlert) ? Some(ma) : None).FirstOrDefault(isSome);

			return result;
		}

		public void AddAlert(IAlert newAlert)
		{
			var multirangeAlerts = ((IMultirangeAlert)newAlert).GetAllMultirangeAlerts().ToList();
			multirangeAlerts.ForEach(AddMultirangeAlert);
		}

		public void AddMultirangeAlert(IMultirangeAlert multirangeAlert)
		{
			var unit = XAlert.GetAlertRangeUnit(multirangeAlert);
			unit?.AddMultirangeAlert(multirangeAlert);
		}

		public void DeleteMultirangeAlert(IMultirangeAlert multirangeAlert)
		{
			var unit = XAlert.GetAlertRangeUnit(multirangeAlert);
			unit?.DeleteMultirangeAlert(multirangeAlert);
		}

		/// <summary>
		/// Invalidate that XUNit list synced with document. Call when alerts are removed. Called in Background thread.
		/// </summary>
		public void Invalidate()
		{
			lock (this)
			{
				// This is null when nothing changed since the last sent revision.
				CurrentTextOperations = GetXTextDiff(this, CurrentCheckRevision)?.TextOperations;
				currentUnitsSynced = Copy();
			}
		}

		public int GetMultirangeAlertGlobalStart(IMultirangeAlert ma)
		{
			if (!(XAlert.GetAlertRangeUnit(ma) is XWordUnit unit))
			{
				Logger.Debug($"Failed to calculate GlobalStart for alert #{ma.ParentAlert.AlertId}:{ma.LocalId}: Unit is null.");
				return 0;
			}

			// The offset is the total length of the units before this one. Units of 10 and 20
			// chars give 30.
			var sumLenOfUnits = units.TakeWhile(u => u != unit).Select(u => u.Text.Length).Sum();
			int localStart;
			if (ma.Context?.Tag == null)
				localStart = ma.Context?.Start ?? 0;
			else
				try
				{
					// With a tag, the local start is the length of the Word text from the unit
					// start up to TagStart.
					using (Range range1 = unit.Range.Duplicate)
					{
						range1.SetRange(range1.Start, ma.Context.TagStart);
						localStart = range1.Text.Length;
					}
				}
				catch (Exception e)
				{
					Logger.Debug($"Failed to calculate GlobalStart for alert #{ma.ParentAlert.AlertId}:{ma.LocalId}: ", e);
					return 0;
				}
			return sumLenOfUnits + localStart;
		}
	}
}
