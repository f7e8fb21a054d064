/*
 * Implements IInitialCardDecider by taking three collaborators at construction (the alerts, the
 * active checking context and the highlights provider) and keeping each in a read-only field.
 */
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.UserInterface.AssistantPopup;
using Elvera.Domain.Models.SDUI;

namespace Elvera.Desktop.Main.Controllers.Assistant;

internal class AssistantFeedInitialCardDecider : IInitialCardDecider
{
	private readonly IAlerts _alerts;

	private readonly IActiveCheckingContext _activeCheckingContext;

	private readonly IHighlightsProvider _highlightsProvider;

	/// <summary>
	/// The constructor is internal, so only code in the same assembly can create the decider; each
	/// argument is stored exactly as passed.
	/// </summary>
	internal AssistantFeedInitialCardDecider(IAlerts alerts, IActiveCheckingContext activeCheckingContext, IHighlightsProvider highlightsProvider)
	{
		_alerts = alerts;
		_activeCheckingContext = activeCheckingContext;
		_highlightsProvider = highlightsProvider;
	}
}
