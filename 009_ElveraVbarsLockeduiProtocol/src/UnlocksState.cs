using System.Collections.Generic;

namespace Elvera.VbarsLockedui.Protocol;

/// <summary>
/// Contains the unlocks available to the client.
/// </summary>
public interface UnlocksState
{
    /// <summary>
    /// Amount of free numeric unlocks.
    /// </summary>
    int FreeUnlocks { get; }

    /// <summary>
    /// The uphook definitions and logic.
    /// </summary>
    IDictionary<string, UphookConfig> UphookConfigs { get; }
}
