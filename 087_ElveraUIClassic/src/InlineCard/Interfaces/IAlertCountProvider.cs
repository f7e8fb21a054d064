/*
 * Exposes a total alert count and an AlertCountChanged event that tells listeners to read it
 * again.
 */
using System.Collections.Concurrent;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Utils;

namespace Elvera.UI.Classic.InlineCard.Interfaces
{
	public interface IAlertCountProvider
	{
		event Event AlertCountChanged;
		int GetTotalAlertCount();
	}
}
