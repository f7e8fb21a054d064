/*
 * Carries a button's id and its action list as one value, both set only by the constructor.
 */
using System.Collections.Generic;
using Elvera.SDUI.Core;

namespace Elvera.UI.SDUI.Controls
{
    public struct SDUIButtonArgs
    {
        public SDUIButtonArgs(string id, IList<Action_> buttonActions)
        {
            this.Id = id;
            // The caller's list itself is stored, so later changes to it show through Actions.
            this.Actions = buttonActions;
        }

        public string Id { get; }

        public IList<Action_> Actions { get; }
    }
}
