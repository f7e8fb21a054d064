using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>How the user pays for the subscription.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class PaymentMethodType
    {
        public static class Tags
        {
            public const int Empty = 0;
            public const int CreditCard = 1;
            public const int PayPal = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PaymentMethodType _unique_Empty = new _Empty();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PaymentMethodType _unique_CreditCard = new _CreditCard();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PaymentMethodType _unique_PayPal = new _PayPal();

        [DebuggerNonUserCode]
        internal PaymentMethodType()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static PaymentMethodType Empty => _unique_Empty;

        public bool IsEmpty => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static PaymentMethodType CreditCard => _unique_CreditCard;

        public bool IsCreditCard => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static PaymentMethodType PayPal => _unique_PayPal;

        public bool IsPayPal => this.Tag == 2;

        [Serializable]
        internal sealed class _Empty : PaymentMethodType
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _CreditCard : PaymentMethodType
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _PayPal : PaymentMethodType
        {
            public override int Tag => 2;
        }

        public override bool Equals(object obj) => obj is PaymentMethodType other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
