using System.Collections.Generic;
using Elvera.SDUI.Core;

namespace Elvera.Domain.Models.SDUI
{
    /// <summary>
    /// A server-described component (a card) as the checking session delivers it: its id, its
    /// root element and the ids of the alerts it refers to.
    /// </summary>
    public sealed record SDUIComponent(SDUIComponentId Id, Root Root, IReadOnlyCollection<string> ReferencedAlerts);
}
