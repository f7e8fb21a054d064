/*
 * Breaks a sequence of text operations into chunks of insert and delete actions, sized by a
 * message length limit. splitOT flattens each operation's action list and cuts any action longer
 * than the limit into pieces with ActionSplitSequence and SplitActionAt. It then unfolds the
 * resulting list with MessageChunkUnfolder, which calls SplitByMessageLimit again and again.
 * SplitByMessageLimit pairs each action with running totals of text length and deleted length. It
 * takes a prefix by the running length and moves the leftover actions' positions back by the text
 * deleted in that prefix. The nested FSharpFunc classes are the closures passed to the F# Seq
 * functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Api.Data;
using System.Collections;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Elvera.Batteries;
namespace Elvera.Api.SpellcheckingApi
{
    public static class Helper
    {
        /// <summary>
        /// Counts inserts and deletes the same way: an action adds its text length toward the
        /// limit.
        /// </summary>
        public static int estimateTransformActionLength(CapiTextTransformAction _arg1)
        {
            return _arg1.IsInsert ? ((CapiTextTransformAction.Insert)_arg1)._text.Length : ((CapiTextTransformAction.Delete)_arg1)._text.Length;
        }

        /// <summary>
        /// Only deletes count here and inserts give 0, so the sum over a chunk is how far later
        /// positions move back.
        /// </summary>
        public static int transformActionDeleteLength(CapiTextTransformAction _arg1)
        {
            return _arg1.IsInsert ? 0 : ((CapiTextTransformAction.Delete)_arg1)._text.Length;
        }

        /// <summary>
        /// Keeps the action's kind and text and only moves its position left, e.g. a delete at 20
        /// with delLen 5 becomes a delete at 15.
        /// </summary>
        internal static CapiTextTransformAction ShiftActionByDelete(int delLen, CapiTextTransformAction action)
        {
            if (action.IsInsert)
            {
                CapiTextTransformAction.Insert insert = (CapiTextTransformAction.Insert)action;
                return CapiTextTransformAction.NewInsert(insert._position - delLen, insert._text);
            }
            CapiTextTransformAction.Delete delete = (CapiTextTransformAction.Delete)action;
            return CapiTextTransformAction.NewDelete(delete._position - delLen, delete._text);
        }

        internal static Tuple<FSharpList<CapiTextTransformAction>, FSharpList<CapiTextTransformAction>> SplitByMessageLimit(int messageLengthLimit, IEnumerable<CapiTextTransformAction> actions)
        {
            // Scan starts at (0,0) and yields one more element than there are actions. Zip stops
            // at the shorter input, so each action is paired with the totals of the actions before
            // it, not counting itself. For example, lengths 4, 4, 4 give offsets 0, 4, 8.
            IEnumerable<Tuple<CapiTextTransformAction, Tuple<int, int>>> actionsWithOffsets = SeqModule.Zip<CapiTextTransformAction, Tuple<int, int>>(
                actions,
                SeqModule.Scan<Tuple<int, int>, Tuple<int, int>>(
                    new PairSumAccumulator(),
                    new Tuple<int, int>(0, 0),
                    SeqModule.Map<CapiTextTransformAction, Tuple<int, int>>(new ActionLengthsMapper(), actions)));
            // An action is taken while the length before it is below the limit, so a chunk can
            // pass the limit by its last action. With limit 10 and lengths 4, 4, 4, all three are
            // taken, for a total of 12. With a positive limit the first action is always taken;
            // with a limit of 0 or less nothing is.
            FSharpList<CapiTextTransformAction> taken = SeqModule.ToList<CapiTextTransformAction>(SeqModule.Map<Tuple<CapiTextTransformAction, Tuple<int, int>>, CapiTextTransformAction>(
                new ActionSelector(),
                SeqModule.TakeWhile<Tuple<CapiTextTransformAction, Tuple<int, int>>>(new TakeWithinLimitPredicate(messageLengthLimit), actionsWithOffsets)));
            int takenDeleteLength = taken.Sum(a => transformActionDeleteLength(a));
            // SkipWhile uses the same test as TakeWhile, and the running length never decreases
            // because text lengths are not negative, so taken and rest split the list at a single
            // point. The Select replaces each pair's delete total with takenDeleteLength, so
            // ActionShifter moves every remaining action back by the same amount.
            IEnumerable<CapiTextTransformAction> rest = SeqModule.Map<Tuple<CapiTextTransformAction, Tuple<int, int>>, CapiTextTransformAction>(
                new ActionShifter(),
                SeqModule.SkipWhile<Tuple<CapiTextTransformAction, Tuple<int, int>>>(new SkipWithinLimitPredicate(messageLengthLimit), actionsWithOffsets)
                    .Select(t => new Tuple<CapiTextTransformAction, Tuple<int, int>>(t.Item1, new Tuple<int, int>(t.Item2.Item1, takenDeleteLength))));
            return new Tuple<FSharpList<CapiTextTransformAction>, FSharpList<CapiTextTransformAction>>(
                taken,
                SeqModule.ToList<CapiTextTransformAction>(rest));
        }

        /// <summary>
        /// Cuts the text at n with StringEx.SplitAt. For inserts and deletes alike, the first piece
        /// keeps the original position and the second is placed at position + n.
        /// </summary>
        internal static Tuple<CapiTextTransformAction, CapiTextTransformAction> SplitActionAt(int n, CapiTextTransformAction _arg1)
        {
            if (_arg1.IsInsert)
            {
                string item = ((CapiTextTransformAction.Insert)_arg1)._text;
                int item2 = ((CapiTextTransformAction.Insert)_arg1)._position;
                Tuple<string, string> tuple = StringEx.SplitAt(n, item);
                string item3 = tuple.Item2;
                return new Tuple<CapiTextTransformAction, CapiTextTransformAction>(CapiTextTransformAction.NewInsert(item2, tuple.Item1), CapiTextTransformAction.NewInsert(item2 + n, item3));
            }
            string item4 = ((CapiTextTransformAction.Delete)_arg1)._text;
            int item5 = ((CapiTextTransformAction.Delete)_arg1)._position;
            Tuple<string, string> tuple2 = StringEx.SplitAt(n, item4);
            string item6 = tuple2.Item2;
            return new Tuple<CapiTextTransformAction, CapiTextTransformAction>(CapiTextTransformAction.NewDelete(item5, tuple2.Item1), CapiTextTransformAction.NewDelete(item5 + n, item6));
        }

        /// <summary>
        /// The flattened and split actions are built into a list when splitOT is called. Chunks are
        /// made lazily, one SplitByMessageLimit call per chunk, as the result is enumerated.
        /// </summary>
        public static IEnumerable<FSharpList<CapiTextTransformAction>> splitOT(int messageLengthLimit, IEnumerable<CapiTextOperation> operations)
        {
            IEnumerable<CapiTextTransformAction> actions = SeqModule.Collect<CapiTextTransformAction, IEnumerable<CapiTextTransformAction>, CapiTextTransformAction>(
                new ActionSplitter(messageLengthLimit),
                SeqModule.Collect<CapiTextOperation, FSharpList<CapiTextTransformAction>, CapiTextTransformAction>(new OperationActionsSelector(), operations));
            return SeqModule.Unfold<FSharpList<CapiTextTransformAction>, FSharpList<CapiTextTransformAction>>(
                new MessageChunkUnfolder(messageLengthLimit),
                SeqModule.ToList<CapiTextTransformAction>(actions));
        }

        /// <summary>
        /// An action no longer than the limit is yielded unchanged. Otherwise each cut starts
        /// messageLengthLimit further along: an action at position 10 with limit 4 gives pieces at
        /// 10, 14, 18 and so on. The remainder that no longer exceeds the limit comes last.
        /// </summary>
        private static IEnumerable<CapiTextTransformAction> ActionSplitSequence(int messageLengthLimit, CapiTextTransformAction action)
        {
            CapiTextTransformAction remainingAction = action;
            while (estimateTransformActionLength(remainingAction) > messageLengthLimit)
            {
                Tuple<CapiTextTransformAction, CapiTextTransformAction> parts = SplitActionAt(messageLengthLimit, remainingAction);
                CapiTextTransformAction restAction = parts.Item2;
                yield return parts.Item1;
                remainingAction = restAction;
            }
            yield return remainingAction;
        }

        /// <summary>
        /// Closure for the outer Collect in splitOT; it expands one action into its limit-sized
        /// pieces.
        /// </summary>
        internal sealed class ActionSplitter : FSharpFunc<CapiTextTransformAction, IEnumerable<CapiTextTransformAction>>
        {
            public int messageLengthLimit;

            internal ActionSplitter(int messageLengthLimit)
            {
                this.messageLengthLimit = messageLengthLimit;
            }

            public override IEnumerable<CapiTextTransformAction> Invoke(CapiTextTransformAction action)
            {
                return ActionSplitSequence(messageLengthLimit, action);
            }
        }

        /// <summary>
        /// Returns an operation's action list so Collect can flatten all operations into one action
        /// sequence, keeping their order.
        /// </summary>
        internal sealed class OperationActionsSelector : FSharpFunc<CapiTextOperation, FSharpList<CapiTextTransformAction>>
        {
            internal OperationActionsSelector()
            {
            }

            public override FSharpList<CapiTextTransformAction> Invoke(CapiTextOperation _arg6)
            {
                return _arg6.item;
            }
        }

        /// <summary>
        /// Unfold step whose state is the list of actions not yet placed in a chunk; each call
        /// emits one chunk and passes on the rest.
        /// </summary>
        internal sealed class MessageChunkUnfolder : FSharpFunc<FSharpList<CapiTextTransformAction>, FSharpOption<Tuple<FSharpList<CapiTextTransformAction>, FSharpList<CapiTextTransformAction>>>>
        {
            public int messageLengthLimit;

            internal MessageChunkUnfolder(int messageLengthLimit)
            {
                this.messageLengthLimit = messageLengthLimit;
            }

            public override FSharpOption<Tuple<FSharpList<CapiTextTransformAction>, FSharpList<CapiTextTransformAction>>> Invoke(FSharpList<CapiTextTransformAction> s)
            {
                Tuple<FSharpList<CapiTextTransformAction>, FSharpList<CapiTextTransformAction>> split = SplitByMessageLimit(messageLengthLimit, s);
                // An empty chunk ends the sequence, and null is how F# represents None. With a
                // positive limit the first action is always taken, so this happens once the state
                // list is empty.
                if (split.Item1.IsEmpty)
                {
                    return null;
                }
                return FSharpOption<Tuple<FSharpList<CapiTextTransformAction>, FSharpList<CapiTextTransformAction>>>.Some(split);
            }
        }

        /// <summary>
        /// Folder for Scan: adds two (length, deleteLength) pairs item by item to keep running
        /// totals.
        /// </summary>
        internal sealed class PairSumAccumulator : OptimizedClosures.FSharpFunc<Tuple<int, int>, Tuple<int, int>, Tuple<int, int>>
        {
            internal PairSumAccumulator()
            {
            }

            public override Tuple<int, int> Invoke(Tuple<int, int> tupledArg, Tuple<int, int> a)
            {
                int item = tupledArg.Item1;
                int item2 = tupledArg.Item2;
                int item3 = a.Item1;
                int item4 = a.Item2;
                return new Tuple<int, int>(item + item3, item2 + item4);
            }
        }

        /// <summary>
        /// Gives each action (length, deleteLength), e.g. delete "abc" gives (3, 3) and insert "ab"
        /// gives (2, 0).
        /// </summary>
        internal sealed class ActionLengthsMapper : FSharpFunc<CapiTextTransformAction, Tuple<int, int>>
        {
            internal ActionLengthsMapper()
            {
            }

            public override Tuple<int, int> Invoke(CapiTextTransformAction x)
            {
                return new Tuple<int, int>(estimateTransformActionLength(x), transformActionDeleteLength(x));
            }
        }

        /// <summary>
        /// Drops the offsets once TakeWhile has chosen the chunk.
        /// </summary>
        internal sealed class ActionSelector : FSharpFunc<Tuple<CapiTextTransformAction, Tuple<int, int>>, CapiTextTransformAction>
        {
            internal ActionSelector()
            {
            }

            public override CapiTextTransformAction Invoke(Tuple<CapiTextTransformAction, Tuple<int, int>> tupledArg)
            {
                return tupledArg.Item1;
            }
        }

        /// <summary>
        /// Tests the running length before the action. It must match SkipWithinLimitPredicate so
        /// that taking and skipping stop at the same action.
        /// </summary>
        internal sealed class TakeWithinLimitPredicate : FSharpFunc<Tuple<CapiTextTransformAction, Tuple<int, int>>, bool>
        {
            public int messageLengthLimit;

            internal TakeWithinLimitPredicate(int messageLengthLimit)
            {
                this.messageLengthLimit = messageLengthLimit;
            }

            public override bool Invoke(Tuple<CapiTextTransformAction, Tuple<int, int>> tupledArg)
            {
                Tuple<int, int> item2 = tupledArg.Item2;
                int item3 = item2.Item1;
                return item3 < messageLengthLimit;
            }
        }

        /// <summary>
        /// Here Item2.Item2 is takenDeleteLength, set by the Select in SplitByMessageLimit, not the
        /// action's own running delete total.
        /// </summary>
        internal sealed class ActionShifter : FSharpFunc<Tuple<CapiTextTransformAction, Tuple<int, int>>, CapiTextTransformAction>
        {
            internal ActionShifter()
            {
            }

            public override CapiTextTransformAction Invoke(Tuple<CapiTextTransformAction, Tuple<int, int>> tupledArg)
            {
                CapiTextTransformAction item = tupledArg.Item1;
                Tuple<int, int> item2 = tupledArg.Item2;
                return ShiftActionByDelete(item2.Item2, item);
            }
        }

        /// <summary>
        /// Same test as TakeWithinLimitPredicate, so it skips exactly the actions that went into
        /// the taken chunk.
        /// </summary>
        internal sealed class SkipWithinLimitPredicate : FSharpFunc<Tuple<CapiTextTransformAction, Tuple<int, int>>, bool>
        {
            public int messageLengthLimit;

            internal SkipWithinLimitPredicate(int messageLengthLimit)
            {
                this.messageLengthLimit = messageLengthLimit;
            }

            public override bool Invoke(Tuple<CapiTextTransformAction, Tuple<int, int>> tupledArg)
            {
                Tuple<int, int> item2 = tupledArg.Item2;
                int item3 = item2.Item1;
                return item3 < messageLengthLimit;
            }
        }
    }
}
