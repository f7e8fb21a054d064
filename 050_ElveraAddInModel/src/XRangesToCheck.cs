/*
 * Keeps a first-in, first-out list of Word ranges waiting to be checked, guarded by lock(this),
 * without duplicates. A range counts as already queued if it equals a stored Range under ==, or if
 * a queued entry's refreshed position has the same start and end. GetFirst hands out the oldest
 * entry whose position can still be read and drops the ones that cannot.
 */
using System.Collections.Generic;

using Elvera.Logging;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    internal class XRangesToCheck
    {
        private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger<XRangesToCheck>();
        
        private readonly LinkedList<XRange> _ranges = new LinkedList<XRange>();

        public void AddLast(Range r)
        {
            lock (this)
            {
                // Contains is called while this lock is held. Monitor locks are reentrant, so its
                // own lock(this) does not block.
                if (!Contains(r))
                {
                    _ranges.AddLast(new XRange(r));
                }
            }
        }

        public bool GetFirst(out XRange r)
        {
            lock (this)
            {
                r = null;
                if (_ranges.First != null)
                {
                    r = _ranges.First.Value;
                    _ranges.RemoveFirst();
                    if (!r.UpdatePos())
                    {
                        // An entry whose position cannot be read has already been removed. The
                        // recursion moves on to the next entry and returns false once the list is
                        // empty.
                        return GetFirst(out r);
                    }

                    return true;
                }

                return false;
            }
        }

        private bool Contains(Range rangeToFind)
        {
            lock (this)
            {
                var start = rangeToFind.Start;
                var end = rangeToFind.End;

                var badRanges = new List<XRange>();
                foreach (var xr in _ranges)
                {
                    try
                    {
                        if (xr.Range == rangeToFind)
                        {
                            return true;
                        }

                        if (xr.UpdatePos() && start == xr.Start && end == xr.End)
                        {
                            return true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Logger.Error(ex);
                        badRanges.Add(xr);
                    }
                }

                foreach (var badRange in badRanges)
                {
                    _ranges.Remove(badRange);
                }

                return false;
            }
        }

        public int Count
        {
            get
            {
                lock (this)
                {
                    return _ranges.Count;
                }
            }
        }
    }
}
