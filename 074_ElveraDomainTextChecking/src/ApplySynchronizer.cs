/*
 * Tracks which feedback origins and change sources are currently applying edits, using two
 * concurrent dictionaries as sets. The SyncApply overloads mark a key while an async apply runs,
 * and the query members read those marks. A key holds one mark however many applies share it, so
 * the first overlapping apply to finish clears it.
 */
using Elvera.Common.Parallel.Tasks;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Elvera.Domain.TextChecking
{
	internal sealed class ApplySynchronizer
	{
		/// <summary>
		/// Only the presence of a key matters; the stored bool values are never read.
		/// </summary>
		private readonly ConcurrentDictionary<FeedbackOrigin, bool> _isApplyingByFeedback = new ConcurrentDictionary<FeedbackOrigin, bool>();

		private readonly ConcurrentDictionary<ApplyChangesSource, bool> _isApplyingBySource = new ConcurrentDictionary<ApplyChangesSource, bool>();

		/// <summary>
		/// True when either dictionary holds any key.
		/// </summary>
		public bool IsApplying
		{
			get
			{
				if (_isApplyingByFeedback.IsEmpty)
				{
					return !_isApplyingBySource.IsEmpty;
				}
				return true;
			}
		}

		public bool IsApplyingFor(FeedbackOrigin origin)
		{
			return _isApplyingByFeedback.ContainsKey(origin);
		}

		public bool IsApplyingFor(ApplyChangesSource source)
		{
			return _isApplyingBySource.ContainsKey(source);
		}

		/// <summary>
		/// Origins are checked first; sources are only checked when no origin matches.
		/// </summary>
		public bool IsApplyingForAny(FeedbackOrigin[] origins, ApplyChangesSource[] sources)
		{
			if (!origins.Any(IsApplyingFor))
			{
				return sources.Any(IsApplyingFor);
			}
			return true;
		}

		public async ITask<TResult> SyncApply<TResult>(FeedbackOrigin origin, Func<ITask<TResult>> apply)
		{
			// The flag is set before awaiting, so other code sees it during the whole apply. It is
			// cleared once the apply completes, whether or not it succeeds.
			_isApplyingByFeedback.TryAdd(origin, value: true);
			try
			{
				return await apply();
			}
			finally
			{
				_isApplyingByFeedback.TryRemove(origin, out var _);
			}
		}

		/// <summary>
		/// Mirrors the origin overload, marking the source dictionary instead.
		/// </summary>
		public async ITask<TResult> SyncApply<TResult>(ApplyChangesSource source, Func<ITask<TResult>> apply)
		{
			_isApplyingBySource.TryAdd(source, value: true);
			try
			{
				return await apply();
			}
			finally
			{
				_isApplyingBySource.TryRemove(source, out var _);
			}
		}
	}
}
