/*
 * Models one operation of an alternative edit as an immutable value: a retain or delete over a
 * number of characters, or an insert of text, each tagged with a category. CreateFromData maps the
 * three transform JSON op subtypes onto the matching factory and derives the category from the
 * op's attributes through a fixed lookup table. Values compare and hash by all six properties.
 */
using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Api.Data;
using Elvera.Batteries;
using LanguageExt;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public class AlternativeOp : IAlternativeOp
    {
        /// <summary>
        /// Only these two attribute type strings are recognized. Any other string, or missing
        /// attributes, yields AlternativeOpType.Unknown.
        /// </summary>
        private static readonly IDictionary<string, AlternativeOpType> AttributeTypeToAlternativeOpType =
            new Dictionary<string, AlternativeOpType>
            {
                { "main", AlternativeOpType.Retain },
                { "important", AlternativeOpType.Replacement }
            };

        /// <summary>
        /// Private, so instances come only from the factories, and each factory sets exactly one of
        /// the three flags.
        /// </summary>
        private AlternativeOp(
            bool isRetain = false,
            bool isDelete = false,
            bool isInsert = false,
            int length = 0,
            string textToInsert = null,
            AlternativeOpType alternativeOpType = AlternativeOpType.Unknown)
        {
            this.IsRetain = isRetain;
            this.IsDelete = isDelete;
            this.IsInsert = isInsert;
            this.Length = length;
            this.TextToInsert = textToInsert;
            this.AlternativeOpType = alternativeOpType;
        }

        public bool IsRetain { get; }
        public bool IsDelete { get; }
        public bool IsInsert { get; }
        public int Length { get; }
        public string TextToInsert { get; }
        public AlternativeOpType AlternativeOpType { get; }

        public static IAlternativeOp CreateFromData(TransformJsonAlternativeOp transformJsonAlternativeOp)
        {
            switch (transformJsonAlternativeOp)
            {
                case TransformJsonAlternativeOp.Retain retain:
                    // The null-conditional passes null when attributes is absent, which
                    // ParseAlternativeOpType turns into Unknown.
                    return AlternativeOp.Retain(retain.retain, ParseAlternativeOpType(retain.attributes?.Value));
                case TransformJsonAlternativeOp.Delete delete:
                    return AlternativeOp.Delete(delete.delete, ParseAlternativeOpType(delete.attributes?.Value));
                case TransformJsonAlternativeOp.Insert insert:
                    return AlternativeOp.Insert(insert.insert, ParseAlternativeOpType(insert.attributes?.Value));
                default:
                    // Any subtype other than retain, delete or insert is rejected rather than
                    // mapped.
                    throw new Exception($"transformJsonAlternativeOp = '${transformJsonAlternativeOp}' is not recognized");
            }
        }

        public static IAlternativeOp Retain(int length, AlternativeOpType type)
        {
            return new AlternativeOp(isRetain: true, length: length, alternativeOpType: type);
        }

        public static IAlternativeOp Delete(int length, AlternativeOpType type)
        {
            return new AlternativeOp(isDelete: true, length: length, alternativeOpType: type);
        }

        /// <summary>
        /// Length is left at 0 for inserts, so code summing op lengths counts only retained and
        /// deleted characters.
        /// </summary>
        public static IAlternativeOp Insert(string text, AlternativeOpType type)
        {
            return new AlternativeOp(isInsert: true, textToInsert: text, alternativeOpType: type);
        }

        /// <summary>
        /// Compares every property, including the type tag, so two retains of the same length but
        /// different categories are not equal.
        /// </summary>
        public bool Equals(IAlternativeOp other)
        {
            return this.IsRetain == other.IsRetain
                && this.IsDelete == other.IsDelete
                && this.IsInsert == other.IsInsert
                && this.Length == other.Length
                && this.TextToInsert == other.TextToInsert
                && this.AlternativeOpType == other.AlternativeOpType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((AlternativeOp)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds with the enum's integer value and folds each property in with the 397
                // multiplier. Length is mixed in directly, a null text contributes 0, and overflow
                // wraps inside unchecked.
                var hashCode = (int)this.AlternativeOpType;
                hashCode = (hashCode * 397) ^ this.IsRetain.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsDelete.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsInsert.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Length;
                hashCode = (hashCode * 397) ^ (this.TextToInsert != null ? this.TextToInsert.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Routes the typed overload through the interface comparison so both paths check the same
        /// fields.
        /// </summary>
        protected bool Equals(AlternativeOp other)
        {
            return this.Equals((IAlternativeOp)other);
        }

        /// <summary>
        /// For example, attributes with type "important" map to Replacement and type "main" maps to
        /// Retain. A null attributes object short-circuits to Unknown before the table is
        /// consulted.
        /// </summary>
        private static AlternativeOpType ParseAlternativeOpType(TransformJsonAttributes attributes) =>
            attributes == null
                ? AlternativeOpType.Unknown
                : AttributeTypeToAlternativeOpType.GetOrDefault(attributes.type, AlternativeOpType.Unknown);
    }
}
