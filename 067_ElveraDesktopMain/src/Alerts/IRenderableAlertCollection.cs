using System.Collections.Generic;
using DynamicData;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using LanguageExt;

namespace Elvera.Desktop.Main.Alerts
{
    /// <summary>
    /// Alerts in the order of the text, found by id and stepped through by location.
    /// </summary>
    public interface IRenderableAlertCollection : IReadOnlyList<RenderableAlert>
    {
        bool TryFindIndex(AlertId id, out int index);

        bool TryFindAlert(AlertId id, out RenderableAlert alert);

        Option<RenderableAlert> FindAlert(AlertId id);

        Option<RenderableAlert> GetNextAlert(int location);

        Option<RenderableAlert> GetPrevAlert(int location);

        IRenderableAlertCollection Update(IChangeSet<RenderableAlert, AlertId> updates);
    }
}
