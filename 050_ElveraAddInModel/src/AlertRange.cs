/*
 * Holds a start and end position together with a flag marking changed text; the copy constructor
 * carries all three values over to a new, independent instance.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Api.Data;
using Elvera.AddIn.Utils;

namespace Elvera.AddIn.Model
{
    internal class AlertRange
    {
        public AlertRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        public AlertRange(AlertRange alertRange)
        {
            Start = alertRange.Start;
            End = alertRange.End;
            IsTextChanged = alertRange.IsTextChanged;
        }

        public int Start { get; set; }
        public int End { get; set; }

        public bool IsTextChanged { get; set; }
    }
}
