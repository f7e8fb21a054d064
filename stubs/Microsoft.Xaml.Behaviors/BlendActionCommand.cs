// Stand-in for the Blend SDK's Microsoft.Expression.Interactivity.Core.ActionCommand (not served), which
// 064 uses: the same command as Microsoft.Xaml.Behaviors', its successor.
using System;

namespace Microsoft.Expression.Interactivity.Core
{
    public class ActionCommand : Microsoft.Xaml.Behaviors.Core.ActionCommand
    {
        public ActionCommand(Action action)
            : base(action)
        {
        }
    }
}
