/*
 * Value-type applet id compared by its raw string. Equality is ordinal and case-sensitive, and a
 * default instance with a null RawValue equals only other null ones.
 */
using System;
using System.Collections.Generic;

namespace Elvera.Desktop.WebView.Move.Registry {
    public struct GOSAppletIdentifier: IEquatable<GOSAppletIdentifier> {

        public GOSAppletIdentifier(string rawValue)
        {
            RawValue = rawValue;
        }

        public string RawValue {get;}

        public static bool operator == (GOSAppletIdentifier left, GOSAppletIdentifier right) => left.Equals(right);

        public static bool operator != (GOSAppletIdentifier left, GOSAppletIdentifier right) => !left.Equals(right);

        public bool Equals(GOSAppletIdentifier other) => EqualityComparer<string>.Default.Equals(RawValue, other.RawValue);

        public override bool Equals(object? obj)
        {
            // A boxed null or any other type is never equal.
            if (obj is GOSAppletIdentifier) {
                return Equals((GOSAppletIdentifier) obj);
            } else {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // A null RawValue hashes to 0, which keeps the hash in step with equality treating two
            // nulls as equal.
            return RawValue?.GetHashCode() ?? 0;
        }
    }
}
