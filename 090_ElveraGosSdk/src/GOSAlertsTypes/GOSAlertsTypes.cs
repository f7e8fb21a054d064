using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
namespace Elvera.Gos.Sdk
{
	using Elvera.Gos.Sdk; public static partial class GOSAlertsTypes {
	
	/// <summary>
	/// Represents an RGBA color with red, green, blue, and alpha components.
	/// </summary>
	public class RGBA
	{
		/// <summary>
		/// The red color component (0-255)
		/// </summary>
		[JsonPropertyName("r")]
		public int R { get; set; }
	
		/// <summary>
		/// The green color component (0-255)
		/// </summary>
		[JsonPropertyName("g")]
		public int G { get; set; }
	
		/// <summary>
		/// The blue color component (0-255)
		/// </summary>
		[JsonPropertyName("b")]
		public int B { get; set; }
	
		/// <summary>
		/// The alpha (transparency) component (0-1 where 0 is transparent and 1 is fully opaque)
		/// </summary>
		[JsonPropertyName("a")]
		public double A { get; set; }
	}
	
	/// <summary>
	/// ProgressBarSize
	/// </summary>
	public enum ProgressBarSize
	{
		/// <summary>
		/// Compact
		/// </summary>
		Compact = 0,
		
		/// <summary>
		/// Medium
		/// </summary>
		Medium = 1,
		
		/// <summary>
		/// Full
		/// </summary>
		Full = 2
	}
	
	public partial class SubscribeToAlertCollectionRequest
	{
		/// <summary>
		/// Callback function called when a collection should be displayed. Note that the host does not blindly calls this whenever
		/// alert collection is changed. The new collection may look the same as previous one, as regular content reloads usually
		/// bring many new alerts, some are editted, etc. The host applies internal filtering and heuristics to assure that callback
		/// gets called only when important parts of the collection are changed and it is worth to re-render it.
		/// </summary>
		[JsonPropertyName("collectionHandler")]
		public System.Action<AlertContentCollection, bool, string?>? CollectionHandler { get; set; }
	
		/// <summary>
		/// Callback function called when selected alert in the selected collection changed
		/// </summary>
		[JsonPropertyName("selectionHandler")]
		public System.Action<Alert, bool, string?>? SelectionHandler { get; set; }
	
		/// <summary>
		/// Callback function called when "click" user action was perfomed over the alert
		/// </summary>
		[JsonPropertyName("clickHandler")]
		public System.Action<Alert, GOSPointerEvent>? ClickHandler { get; set; }
	
		/// <summary>
		/// Callback method for when the user intends to use an alert. Implmenting this method will modify the Show Details action to be "alert Use" action.
		/// Use this to avoid modifying or editting content in a place when the host document is show to an end user. Always display the alert content
		/// when the method is invoked by the integration. Once returned, the Integration should treat this as read-only use of the alert.
		/// </summary>
		[JsonPropertyName("viewHandler")]
		public System.Action<Alert, ViewAction, GOSPointerEvent?>? ViewHandler { get; set; }
	
		/// <summary>
		/// Callback method for invokation of an action against the alert.
		/// </summary>
		[JsonPropertyName("actionResultHandler")]
		public System.Action<Alert, ActionResult, ActionType, GOSPointerEvent?>? ActionResultHandler { get; set; }
	
		/// <summary>
		/// Callback function called when the collection changes selection state, e.g. starting to empty-selection state (with selectedAlert == null) or vise-versa,
		/// starting to select alert, e.g. exiting empty-selection states with selectedAlert != null. The rule is following - callback provides non-null alert only
		/// when the callback was subscribed, but there is already selected alert in the collection or vise-versa case.
		/// </summary>
		[JsonPropertyName("selectionStateHandler")]
		public System.Action<bool, string?>? SelectionStateHandler { get; set; }
	
		/// <summary>
		/// Callback method to highlight the alert, it is called with an alert or undefined, when it should be undefined, it means - no alert should be highlighted
		/// </summary>
		[JsonPropertyName("highlightHandler")]
		public System.Action<Alert>? HighlightHandler { get; set; }
	
		/// <summary>
		/// Callback method to bring an alert into view, it is called with an alert ID
		/// </summary>
		[JsonPropertyName("targetAlertHandler")]
		public System.Action<string>? TargetAlertHandler { get; set; }
	
		/// <summary>
		/// Callback function called when fixArea of selectedAlert changed, it is intented to be used by host app to indicate selected alert on the content area
		/// </summary>
		[JsonPropertyName("alertLocationDidChangeHandler")]
		public System.Action<Alert, string, Alert.TextRange?>? AlertLocationDidChangeHandler { get; set; }
	}
	
	public partial class ApplyAlertsRequest
	{
		/// <summary>
		/// Identifies the single alert to apply; sent as the JSON property "alertId".
		/// </summary>
		[JsonPropertyName("alertId")]
		public string AlertId { get; set; }
	
		/// <summary>
		/// Optional reason for the apply; when null the request carries no click type.
		/// </summary>
		[JsonPropertyName("clicktype")]
		public PointerType? Clicktype { get; set; }
	}
	
	public partial class RemoveAlertsRequest
	{
		/// <summary>
		/// Identifies the single alert to remove; sent as the JSON property "alertId".
		/// </summary>
		[JsonPropertyName("alertId")]
		public string AlertId { get; set; }
	}
	
	public partial class SetAlertsVisibilityRequest
	{
		/// <summary>
		/// True shows and false hides every alert in the collection at once.
		/// </summary>
		[JsonPropertyName("visibility")]
		public bool Visibility { get; set; }
	}
	
	public partial class UpdateAlertsVisibilityRequest
	{
		/// <summary>
		/// Ids of the alerts whose visibility changes; every listed alert gets the same Visibility
		/// value.
		/// </summary>
		[JsonPropertyName("alertIds")]
		public System.Collections.Generic.List<string> AlertIds { get; set; }
	
		/// <summary>
		/// Applied to each id in AlertIds; true shows and false hides.
		/// </summary>
		[JsonPropertyName("visibility")]
		public bool Visibility { get; set; }
	}
	
	/// <summary>
	/// Scrolls an alert into view within the specified container
	/// </summary>
	public partial class ScrollAlertIntoViewRequest
	{
		/// <summary>
		/// Id of the alert to bring into view.
		/// </summary>
		[JsonPropertyName("alertId")]
		public required string AlertId { get; set; }
	
		/// <summary>
		/// Id of the container that is scrolled to reveal the alert.
		/// </summary>
		[JsonPropertyName("containerId")]
		public string ContainerId { get; set; }
	
		/// <summary>
		/// Options for alert scrolling
		/// </summary>
		[JsonPropertyName("options")]
		public AlertScrollOptions? Options { get; set; }
	}
	
	/// <summary>
	/// Options for scrolling an alert into view
	/// </summary>
	public partial class AlertScrollOptions
	{
		/// <summary>
		/// Alignment of the alert within the container
		/// </summary>
		[JsonPropertyName("block")]
		public ScrollLogicalOrientation? Block { get; set; }
	
		/// <summary>
		/// Scroll behavior animation type
		/// </summary>
		[JsonPropertyName("behavior")]
		public ScrollBehavior? Behavior { get; set; }
	}
	
	public partial class UpdateImprovementsRequest
	{
		/// <summary>
		/// For "all" type matching would be "alert.id" == "alertId" || "alert.ids" contains "alertId"
		/// </summary>
		[JsonPropertyName("alertId")]
		public required string AlertId { get; set; }
	
		/// <summary>
		/// Optional extra ids, checked alongside AlertId when matching alerts.
		/// </summary>
		[JsonPropertyName("alertIds")]
		public System.Collections.Generic.List<string>? AlertIds { get; set; }
	}
	
	/// <summary>
	/// Internal host context for cases, when GOS calls modify internal host UI without regular user interaction.
	/// </summary>
	public partial class HostContext
	{
		/// <summary>
		/// Callback called when selectAlert hostApi was called and effectively changed selection from the one alert to another
		/// </summary>
		[JsonPropertyName("selectionChanged")]
		public System.Action<Alert?, Alert?>? SelectionChanged { get; set; }
	}
	
	public partial class AlertGroupsCounts
	{
		/// <summary>
		/// Id of the card layout group that these counts belong to.
		/// </summary>
		[JsonPropertyName("groupId")]
		public required string GroupId { get; set; }
	
		/// <summary>
		/// Number of alerts counted for this group.
		/// </summary>
		[JsonPropertyName("count")]
		public required int Count { get; set; }
	}
	
	public partial class CardLayoutGroupCounts
	{
		/// <summary>
		/// One entry per group; alerts outside all groups are counted in UngroupedAlertCount
		/// instead.
		/// </summary>
		[JsonPropertyName("grouped")]
		public System.Collections.Generic.List<AlertGroupsCounts> Grouped { get; set; }
	
		/// <summary>
		/// Alerts that belong to no group. For example, with groups of 3 and 2 and 4 loose alerts,
		/// Grouped holds counts 3 and 2 and this holds 4.
		/// </summary>
		[JsonPropertyName("ungroupedAlertCount")]
		public int UngroupedAlertCount { get; set; }
	}
} }
namespace Elvera.Gos.Sdk
{
	using static Elvera.Gos.Sdk.GOSAlertsTypes;
	
	/// <summary>
	/// Contains all communication with the Integrator interface, including callbacks
	/// required to make the Integrator perform required actions.
	/// 
	/// Three types of communication exist:
	///  * Description of the view: how to render suggestion and problem areas, and how to indicate ignored alerts
	///  * Description of the functionality: how to answer actions user takes on the suggestions
	///  * Notification callbacks to the Integrator
	/// </summary>
	public partial interface IGOSAlerts
	{
		/// <summary>
		/// "Subscribe" method must be called only once during whole editor object lifecycle. Use [un]subscribeToSelectedAlert to dynamically
		/// [un]subscribe and prevent alert selecting information spamming when not needed.
		/// </summary>
		Task<GOSNothing> SubscribeToAlertCollection(SubscribeToAlertCollectionRequest request);
		/// <summary>
		/// Unsubscribes the alert collection.Call this method when the collection is no longer shoulde be synchronized with the host,
		/// e.g. not needed anymore. Can be later re-subscribed later by calling the subscribeToAlertCollection() method.
		/// </summary>
		Task<GOSNothing> UnsubscribeToAlertCollection(GOSNothing request);
		/// <summary>
		/// "Subscribe" method must be called only once during whole editor object lifecycle. Use [un]subscribeToAlertCollection to dynamically
		/// [un]subscribe and prevent collection rendering information spamming when not needed.
		/// </summary>
		Task<GOSNothing> SubscribeToSelectedAlert(SubscribeToSelectedAlertRequest request);
		/// <summary>
		/// Unsubscribes the selected alert. Call this method when the selected alert is no longer shoulde be synchronized with the host,
		/// e.g. not needed anymore. Can be later re-subscribed later by calling the subscribeToSelectedAlert() method.
		/// </summary>
		Task<GOSNothing> UnsubscribeToSelectedAlert(GOSNothing request);
		/// <summary>
		/// Apply alerts with specified ids, it will work with all suggestion and problem alerts included in existing collection
		/// 
		/// clicktype: the reason why this method called:
		/// "click" - user clicked on the "Fix" button or indicator "Fix" label in the card
		/// "dblclick" - user double-cliked the indicator
		/// "trigger" - free action call from the integrator
		/// </summary>
		Task<GOSNothing> ApplyAlerts(ApplyAlertsRequest request);
		/// <summary>
		/// Remove alerts with specified ids, it will work with all suggestion and problem alerts included in existing collection
		/// </summary>
		Task<GOSNothing> RemoveAlerts(RemoveAlertsRequest request);
		/// <summary>
		/// Change the visibility for all alerts in the collection
		/// </summary>
		Task<GOSNothing> SetAlertsVisibility(SetAlertsVisibilityRequest request);
		/// <summary>
		/// Change the visibility for alerts with specified ids, it will work with all suggestion and problem alerts included in existing collection
		/// </summary>
		Task<GOSNothing> UpdateAlertsVisibility(UpdateAlertsVisibilityRequest request);
		/// <summary>
		/// Scrolls an alert into view within the specified container.
		/// </summary>
		Task<GOSNothing> ScrollAlertIntoView(ScrollAlertIntoViewRequest request);
		/// <summary>
		/// Provide counts for the card layout groups, e.g how many hidden alerts in tones group
		/// </summary>
		Task<CardLayoutGroupCounts> GetCardLayoutGroupCounts(GOSNothing request);
	}
}
namespace Elvera.Gos.Sdk
{
	using Elvera.Gos.Sdk; public static partial class GOSAlertsTypes {
	
	public partial class SubscribeToSelectedAlertRequest
	{
		/// <summary>
		/// Callback function called when selected alert changed
		/// </summary>
		[JsonPropertyName("handler")]
		public System.Action<Alert, string?>? Handler { get; set; }
	
		/// <summary>
		/// Callback function called when fixArea of selectedAlert changed, it is intented to be used by host app to indicate selected alert on the content area
		/// </summary>
		[JsonPropertyName("alertLocationDidChangeHandler")]
		public System.Action<Alert, string, Alert.TextRange?>? AlertLocationDidChangeHandler { get; set; }
	}
} }
namespace Elvera.Gos.Sdk
{
	using static Elvera.Gos.Sdk.GOSAlertsTypes;
	
	/// <summary>
	/// Caller-side proxy for IGOSAlerts. Each method sends a "host.alerts.*" action through the
	/// message handler and exposes the reply as a Task. Action names must match the cases in
	/// GOSAlertsService.SendMessage, or the receiving side answers with an unknown-message failure.
	/// </summary>
	public sealed class GOSAlertsClient : GOSComponentClient, IGOSAlerts
	{
		/// <summary>
		/// Every call on this client is routed through the given handler.
		/// </summary>
		public GOSAlertsClient(IGOSMessageHandler messageHandler): base(messageHandler) {}
		
		public Task<GOSNothing> SubscribeToAlertCollection(SubscribeToAlertCollectionRequest request)
		{
			// Bridges the callback-based SendMessage to a Task. The completion handler must run
			// exactly once, because a second SetResult or SetException on the same source throws.
			var tcs = new TaskCompletionSource<GOSNothing>();
			// The callback delegates inside the request go into the outgoing message together with
			// the other fields.
			SendMessage<SubscribeToAlertCollectionRequest, GOSNothing>("host.alerts.subscribeToAlertCollection", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					// Transport and deserialization failures both arrive here, wrapped by
					// GOSComponentClient.SendMessage, so awaiting callers see that wrapper and not
					// the raw cause.
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> UnsubscribeToAlertCollection(GOSNothing request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<GOSNothing, GOSNothing>("host.alerts.unsubscribeToAlertCollection", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> SubscribeToSelectedAlert(SubscribeToSelectedAlertRequest request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<SubscribeToSelectedAlertRequest, GOSNothing>("host.alerts.subscribeToSelectedAlert", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> UnsubscribeToSelectedAlert(GOSNothing request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<GOSNothing, GOSNothing>("host.alerts.unsubscribeToSelectedAlert", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> ApplyAlerts(ApplyAlertsRequest request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<ApplyAlertsRequest, GOSNothing>("host.alerts.applyAlerts", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> RemoveAlerts(RemoveAlertsRequest request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<RemoveAlertsRequest, GOSNothing>("host.alerts.removeAlerts", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> SetAlertsVisibility(SetAlertsVisibilityRequest request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<SetAlertsVisibilityRequest, GOSNothing>("host.alerts.setAlertsVisibility", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> UpdateAlertsVisibility(UpdateAlertsVisibilityRequest request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<UpdateAlertsVisibilityRequest, GOSNothing>("host.alerts.updateAlertsVisibility", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		public Task<GOSNothing> ScrollAlertIntoView(ScrollAlertIntoViewRequest request)
		{
			var tcs = new TaskCompletionSource<GOSNothing>();
			SendMessage<ScrollAlertIntoViewRequest, GOSNothing>("host.alerts.scrollAlertIntoView", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	
		/// <summary>
		/// The only call here that returns data; the reply JSON is deserialized into
		/// CardLayoutGroupCounts before the task completes.
		/// </summary>
		public Task<CardLayoutGroupCounts> GetCardLayoutGroupCounts(GOSNothing request)
		{
			var tcs = new TaskCompletionSource<CardLayoutGroupCounts>();
			SendMessage<GOSNothing, CardLayoutGroupCounts>("host.alerts.getCardLayoutGroupCounts", request, (result) =>
			{
				if (result.IsSuccess)
				{
					tcs.SetResult(result.SuccessValue);
				}
				else
				{
					tcs.SetException(result.FailureValue);
				}
			});
			return tcs.Task;
		}
	}
	
	/// <summary>
	/// Receiving side: maps action strings to calls on the IGOSAlerts implementation and reports
	/// each outcome through completionHandler.
	/// </summary>
	public sealed class GOSAlertsService: GOSComponentService<IGOSAlerts>
	{
		public GOSAlertsService(IGOSAlerts implementation): base(implementation) {}
	
		/// <summary>
		/// Each action is accepted in both its short form and its "host.alerts." prefixed form, so
		/// both spellings reach the same implementation method.
		/// </summary>
		public override void SendMessage(string action, object? payload, Action<GOSResult<object?, Exception>> completionHandler)
		{
			switch (action)
			{
				case "subscribeToAlertCollection":
				case "host.alerts.subscribeToAlertCollection":
					// The factory gets the implementation from the base class and returns an
					// adapter that turns the returned Task into a completion callback.
					DispatchMessage<SubscribeToAlertCollectionRequest, GOSNothing>(((IGOSAlerts implementation) => {
						return (SubscribeToAlertCollectionRequest request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.SubscribeToAlertCollection(request);
							// Exactly one of these two continuations runs. A canceled task takes
							// the second one and is reported as a TaskCanceledException.
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								// t.Exception is an AggregateException wrapping the original
								// error, so the receiver gets the wrapper and not the inner
								// exception.
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "unsubscribeToAlertCollection":
				case "host.alerts.unsubscribeToAlertCollection":
					DispatchMessage<GOSNothing, GOSNothing>(((IGOSAlerts implementation) => {
						return (GOSNothing request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.UnsubscribeToAlertCollection(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "subscribeToSelectedAlert":
				case "host.alerts.subscribeToSelectedAlert":
					DispatchMessage<SubscribeToSelectedAlertRequest, GOSNothing>(((IGOSAlerts implementation) => {
						return (SubscribeToSelectedAlertRequest request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.SubscribeToSelectedAlert(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "unsubscribeToSelectedAlert":
				case "host.alerts.unsubscribeToSelectedAlert":
					DispatchMessage<GOSNothing, GOSNothing>(((IGOSAlerts implementation) => {
						return (GOSNothing request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.UnsubscribeToSelectedAlert(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "applyAlerts":
				case "host.alerts.applyAlerts":
					DispatchMessage<ApplyAlertsRequest, GOSNothing>(((IGOSAlerts implementation) => {
						return (ApplyAlertsRequest request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.ApplyAlerts(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "removeAlerts":
				case "host.alerts.removeAlerts":
					DispatchMessage<RemoveAlertsRequest, GOSNothing>(((IGOSAlerts implementation) => {
						return (RemoveAlertsRequest request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.RemoveAlerts(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "setAlertsVisibility":
				case "host.alerts.setAlertsVisibility":
					DispatchMessage<SetAlertsVisibilityRequest, GOSNothing>(((IGOSAlerts implementation) => {
						return (SetAlertsVisibilityRequest request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.SetAlertsVisibility(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "updateAlertsVisibility":
				case "host.alerts.updateAlertsVisibility":
					DispatchMessage<UpdateAlertsVisibilityRequest, GOSNothing>(((IGOSAlerts implementation) => {
						return (UpdateAlertsVisibilityRequest request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.UpdateAlertsVisibility(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "scrollAlertIntoView":
				case "host.alerts.scrollAlertIntoView":
					DispatchMessage<ScrollAlertIntoViewRequest, GOSNothing>(((IGOSAlerts implementation) => {
						return (ScrollAlertIntoViewRequest request, Action<GOSResult<GOSNothing, Exception>> completion) => {
							var task = implementation.ScrollAlertIntoView(request);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<GOSNothing, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				case "getCardLayoutGroupCounts":
				case "host.alerts.getCardLayoutGroupCounts":
					DispatchMessage<GOSNothing, CardLayoutGroupCounts>(((IGOSAlerts implementation) => {
						return (GOSNothing request, Action<GOSResult<CardLayoutGroupCounts, Exception>> completion) => {
							var task = implementation.GetCardLayoutGroupCounts(request);
							task.ContinueWith((t) => {
								completion(GOSResult<CardLayoutGroupCounts, Exception>.Success(t.Result));
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
							task.ContinueWith((t) => {
								completion(GOSResult<CardLayoutGroupCounts, Exception>.Failure((Exception?)t.Exception ?? new TaskCanceledException(t)));
							}, TaskContinuationOptions.NotOnRanToCompletion);
						};
					}), payload, completionHandler);
					break;
		
				// Unrecognized actions fail at once, so the caller is never left waiting.
				default:
					UnknownMessage(action, payload, completionHandler);
					break;
			}
		}
	}
}
