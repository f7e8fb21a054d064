using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The changes of one edit, sent in one "submit_ot".</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class CapiTextOperation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<CapiTextTransformAction> item;

        internal CapiTextOperation(FSharpList<CapiTextTransformAction> item)
        {
            this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static CapiTextOperation NewCapiTextOperation(FSharpList<CapiTextTransformAction> item) => new CapiTextOperation(item);

        public int Tag => 0;

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public FSharpList<CapiTextTransformAction> Item => this.item;

        /// <summary>The edit that replaces oldText at position with newText: the deletion, then the insertion.</summary>
        public static CapiTextOperation CreateReplacing(int position, string oldText, string newText)
        {
            FSharpList<CapiTextTransformAction> actions = FSharpList<CapiTextTransformAction>.Empty;
            if (!string.IsNullOrEmpty(newText))
                actions = FSharpList<CapiTextTransformAction>.Cons(CapiTextTransformAction.NewInsert(position, newText), actions);
            if (!string.IsNullOrEmpty(oldText))
                actions = FSharpList<CapiTextTransformAction>.Cons(CapiTextTransformAction.NewDelete(position, oldText), actions);
            return NewCapiTextOperation(actions);
        }

        /// <summary>
        /// The edit that turns oldText at position into newText, as the deletions and insertions
        /// of their character diff, each at its place in the text as the earlier ones left it.
        /// </summary>
        public static CapiTextOperation CreateComparing(int position, string oldText, string newText)
        {
            var actions = new System.Collections.Generic.List<CapiTextTransformAction>();
            foreach (var diff in new DiffMatchPatch.diff_match_patch().diff_main(oldText, newText))
            {
                if (diff.operation == DiffMatchPatch.Operation.DELETE)
                    actions.Add(CapiTextTransformAction.NewDelete(position, diff.text));
                else if (diff.operation == DiffMatchPatch.Operation.INSERT)
                    actions.Add(CapiTextTransformAction.NewInsert(position, diff.text));
                if (diff.operation != DiffMatchPatch.Operation.DELETE)
                    position += diff.text.Length;
            }
            return NewCapiTextOperation(ListModule.OfSeq(actions));
        }
    }
}
