/*
 * Ties a piece of checked text to the live Word range it came from. The text captured at
 * construction is kept in the base class, and the range is read again later to tell whether the
 * unit was erased or its text edited. The range is not serialized, so after deserialization Range
 * is null and Erased reports true.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;
using System;

namespace Elvera.AddIn.Model
{
    [Serializable]
    public class XWordUnit : XUnit
    {
        private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger(typeof(XWordUnit));

        [NonSerialized] private Range _range;

        public Range Range
        {
            get => _range;
            set => _range = value;
        }

        /// <summary>
        /// r must not be null: its Text and the censor's result for it are passed to the base
        /// constructor before _range is set.
        /// </summary>
        public XWordUnit(IXUnits units, Range r, Func<Range, string> censor)
            : base(units, r.Text, censor(r))
        {
            _range = r;
        }

        public bool Erased
        {
            get
            {
                try
                {
                    // An empty or collapsed range counts as erased, and so does any failure
                    // reading it.
                    return _range == null || string.IsNullOrEmpty(_range.Text) || _range.Start == _range.End;
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    return true;
                }
            }
        }

        public bool TextChanged
        {
            get
            {
                try
                {
                    // Compares live Text to originalText from the base class; a null range or a
                    // COM failure is logged and reported as changed.
                    return _range.Text != originalText;
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    return true;
                }
            }
        }
        public bool IsTextEqual(Range range)
        {
            try
            {
                // Any exception, a null argument included, yields false instead of propagating.
                return originalText == range.Text;
            }
            catch
            {
                return false;
            }
        }
    }
}
