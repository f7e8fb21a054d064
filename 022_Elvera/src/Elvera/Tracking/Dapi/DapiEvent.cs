using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Dapi
{
    /// <summary>One ping of the data API: the product that was used and the user's checking (CAPI) token.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class DapiEvent
    {
        internal readonly string gProduct;
        internal readonly string capiToken;

        public DapiEvent(string gProduct, string capiToken)
        {
            this.gProduct = gProduct;
            this.capiToken = capiToken;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string GProduct
        {
            get { return this.gProduct; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string CapiToken
        {
            get { return this.capiToken; }
        }
    }
}
