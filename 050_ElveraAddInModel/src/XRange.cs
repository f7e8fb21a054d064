/*
 * Tracks a Word Range together with its last read start and end positions, and whether the range
 * is gone. UpdatePos refreshes the positions; if reading them throws, it marks the range erased
 * for good. Erased also counts a null range, a null Text or a throwing Text read as erased.
 */
using System;
using Elvera.Logging;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    public class XRange
    {
        private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger<XRange>();

        private int _start;
        private int _end;
        private Range _range;
        private bool _erased = false;

        public int Start => _start;
        public int End => _end;

        public Range Range
        {
            get { return _range; }
            set { _range = value; }
        }

        public bool UpdatePos()
        {
            try
            {
                _start = _range.Start;
                _end = _range.End;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                _erased = true;
                // Start and End keep their previous values when the read fails. The flag is never
                // cleared afterwards, even if Range is reassigned.
                return false;
            }

            return true;
        }

        public bool Erased
        {
            get
            {
                try
                {
                    // If reading Text throws, the range is reported as erased.
                    return _erased ||
                           _range == null ||
                           _range.Text == null;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    _erased = true;
                    return true;
                }            
            }
        }

        public XRange(Range r)
        {
            _range = r;
            UpdatePos();
        }
    }
}
