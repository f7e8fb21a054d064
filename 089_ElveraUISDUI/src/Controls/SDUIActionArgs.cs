using System.Collections.Generic;
using Elvera.SDUI.Core;
using LanguageExt;

namespace Elvera.UI.SDUI.Controls
{
    /// <summary>
    /// The actions an element runs when used, with the id of the element and the button that
    /// raised them, if a button did.
    /// </summary>
    public struct SDUIActionArgs
    {
        public SDUIActionArgs(string id, IList<Action_> actions, Option<ContentButtonControl> button)
        {
            Id = id;
            Actions = actions;
            Button = button;
        }

        public string Id { get; }

        public IList<Action_> Actions { get; }

        public Option<ContentButtonControl> Button { get; }
    }
}
