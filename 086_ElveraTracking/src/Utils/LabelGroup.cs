/*
 * Labels a half-open range of comparable values, and the non-generic interface exposes only the
 * label.
 */
using System;

namespace Elvera.Tracking.Utils
{
    public struct LabelGroup<T> : ILabelGroup where T : IComparable<T>
    {
        public T From { get; set; }
        public T To { get; set; }
        public string Name { get; set; }

        public bool Contains(T value)
        {
            // From counts as inside but To does not, so with From 0 and To 10, the value 10 falls
            // outside.
            return value.CompareTo(From) >= 0 && value.CompareTo(To) < 0;
        }
    }

    public interface ILabelGroup
    {
        string Name { get; set; }
    }
}
