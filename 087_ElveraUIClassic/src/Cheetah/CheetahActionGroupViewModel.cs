/*
 * Pairs a group name with its actions for display. It stores the sequence reference exactly as
 * passed.
 */
using System.Collections.Generic;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahActionGroupViewModel
    {
        public string GroupName { get; }
        public IEnumerable<CheetahActionViewModel> Actions { get; }

        public CheetahActionGroupViewModel(string groupName,  IEnumerable<CheetahActionViewModel> actions)
        {
            GroupName = groupName;
            Actions = actions;
        }
    }
}
