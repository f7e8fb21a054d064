using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    /// <summary>The proofreading order's options as tracked: its type, category group and list positions.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ProofitOrderOptions
    {
        internal readonly string type;
        internal readonly string categoryGroup;
        internal readonly string manuallyChangedProofitOrder;
        internal readonly string defaultPosition;
        internal readonly string currentPosition;
        internal readonly string bestGuessPosition;

        public ProofitOrderOptions(string type, string categoryGroup, string manuallyChangedProofitOrder, string defaultPosition, string currentPosition, string bestGuessPosition)
        {
            this.type = type;
            this.categoryGroup = categoryGroup;
            this.manuallyChangedProofitOrder = manuallyChangedProofitOrder;
            this.defaultPosition = defaultPosition;
            this.currentPosition = currentPosition;
            this.bestGuessPosition = bestGuessPosition;
        }
    }
}
