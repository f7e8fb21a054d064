using System;
using System.Collections.Generic;
using System.Reactive;

namespace Elvera.AddIn.Utils
{
    /// <summary>
    /// Runs a step of work at least once, then again while there is more to do, up to a budget of
    /// steps, so that work done on Word's thread is cut into slices.
    /// </summary>
    public static class BudgetingHelper
    {
        public static void RunUntilOrSingle(Action step, int budget, Func<bool> hasMore)
        {
            var steps = 0;
            do
            {
                step();
            }
            while (++steps < budget && hasMore());
        }

        /// <summary>The same for a step that yields between its parts; each run goes through all of them.</summary>
        public static void RunUntilOrSingleYield(Func<IEnumerable<Unit>> step, int budget, Func<bool> hasMore)
        {
            RunUntilOrSingle(() =>
            {
                foreach (var _ in step())
                {
                }
            }, budget, hasMore);
        }
    }
}
