/*
 * Holds a duration measured between two TouchTypistEvent values, with value equality over all
 * three members, a matching hash, a readable text form and deconstruction into separate variables.
 * Equals, the == and != operators and GetHashCode all use the same three members, so equal timings
 * hash alike.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elvera.Domain.TextChecking.TouchTypist.Enums;

namespace Elvera.Domain.TextChecking.TouchTypist
{
    public struct TouchTypistEventTiming : IEquatable<TouchTypistEventTiming>
    {
        public TouchTypistEventTiming(TouchTypistEvent From, TouchTypistEvent To, float Duration)
        {
            this.From = From;
            this.To = To;
            this.Duration = Duration;
        }

        public TouchTypistEvent From { get; set; }

        public TouchTypistEvent To { get; set; }

        public float Duration { get; set; }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("TouchTypistEventTiming");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true, so a space always comes before the closing brace,
            // giving text such as "TouchTypistEventTiming { From = A, To = B, Duration = 1.5 }".
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        private bool PrintMembers(StringBuilder builder)
        {
            builder.Append("From = ");
            builder.Append(From.ToString());
            builder.Append(", To = ");
            builder.Append(To.ToString());
            builder.Append(", Duration = ");
            // float.ToString uses the current culture, so the decimal separator may be a comma.
            builder.Append(Duration.ToString());
            return true;
        }

        public static bool operator !=(TouchTypistEventTiming left, TouchTypistEventTiming right)
        {
            return !(left == right);
        }

        public static bool operator ==(TouchTypistEventTiming left, TouchTypistEventTiming right)
        {
            return left.Equals(right);
        }

        public override int GetHashCode()
        {
            // Each running total is multiplied before the next member is added, so the order of
            // the members affects the hash.
            return (EqualityComparer<TouchTypistEvent>.Default.GetHashCode(From) * -1521134295 + EqualityComparer<TouchTypistEvent>.Default.GetHashCode(To)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(Duration);
        }

        public override bool Equals(object obj)
        {
            return obj is TouchTypistEventTiming && Equals((TouchTypistEventTiming)obj);
        }

        public bool Equals(TouchTypistEventTiming other)
        {
            // Comparing Duration through float.Equals, unlike the float == operator, treats two
            // NaN durations as equal.
            return EqualityComparer<TouchTypistEvent>.Default.Equals(From, other.From) && EqualityComparer<TouchTypistEvent>.Default.Equals(To, other.To) && EqualityComparer<float>.Default.Equals(Duration, other.Duration);
        }

        /// <summary>
        /// Lets callers write var (from, to, duration) = timing; to unpack all three values.
        /// </summary>
        public void Deconstruct(out TouchTypistEvent From, out TouchTypistEvent To, out float Duration)
        {
            From = this.From;
            To = this.To;
            Duration = this.Duration;
        }
    }
}
