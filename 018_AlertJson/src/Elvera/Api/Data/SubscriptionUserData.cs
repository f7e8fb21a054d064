using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The subscription of the user.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SubscriptionUserData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PaymentMethodType _paymentMethod;

        public SubscriptionUserData(PaymentMethodType paymentMethod)
        {
            this._paymentMethod = paymentMethod;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public PaymentMethodType PaymentMethod => this._paymentMethod;

        public int CompareTo(object obj, System.Collections.IComparer comp) => this._paymentMethod.Tag.CompareTo(((SubscriptionUserData)obj)._paymentMethod.Tag);

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => obj is SubscriptionUserData other && other._paymentMethod.Equals(this._paymentMethod);

        public int GetHashCode(System.Collections.IEqualityComparer comp) => this._paymentMethod.Tag;

        public static JsonReader<SubscriptionUserData> jsonReader =>
            AutoOpens.readJson.Bind(JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("paymentMethod", ""), JsonR.@string), new AlertJson.JsonReaderFactories.PaymentMethodReader());
    }
}
