/*
 * Connects the alert state to a web view messaging protocol in both directions. If an object
 * broker is given, requests under the "host.alerts" prefix reach this class. Each request is
 * checked for a null payload, then passed on either as one of the public events or to the
 * registered apply function. Subscription requests push alert add/remove changes and
 * selected-alert changes back through the event sender. Visibility requests marked NoVisualCommit
 * record an alert id so that the next selection change for that id is not echoed back. Dispose
 * releases the broker registration and every subscription held in the dispose bag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Common.Reactive;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Gos.Sdk;
using LanguageExt;
using Elvera.Utils.Disposable;
using DynamicData;
using ChangeReason = DynamicData.ChangeReason;

namespace Elvera.Desktop.WebView.GosHandlers
{
  public sealed class AlertsGosHandler : AbstractGosHandler, IDisposable, IAlertsGosHandler, IGOSAlerts
  {
    private static readonly ILogger _logger = LoggingManager.GetLogger<AlertsGosHandler>();
    public const string ProtocolVersion = "0.1.4";

    /// <summary>
    /// Target prefix under which the alerts service is registered with the broker.
    /// </summary>
    private const string _protocolActionPrefix = "host.alerts";

    private readonly IGOSAlertsEvents _gosEventSender;
    private readonly IObservableCache<Alert, AlertId> _alerts;
    private readonly IObservableProperty<Option<AlertId>> _selectedAlertId;
    private readonly IReadOnlyCollection<HiddenAlert> _hiddenAlerts;
    private readonly bool _longForm;

    /// <summary>
    /// Holds ids whose next selected-alert notification must be suppressed. The visibility handlers
    /// add to it, and SendSelectedAlertChanged removes one occurrence per suppressed notification,
    /// so an id added twice suppresses two notifications.
    /// </summary>
    private readonly List<string> _alertIdsIgnored = new List<string>();
    /// <summary>
    /// Owns the broker registration and every subscription created by the subscribe handlers, all
    /// released together by Dispose.
    /// </summary>
    private readonly DisposeBag _disposeBag = new DisposeBag();
    private IDisposable _collectedSubscription;
    private IDisposable _selectedSubscription;
    /// <summary>
    /// Stays None until SetApplyAlertsFunc supplies a delegate; while None, ApplyAlerts fails.
    /// </summary>
    private Option<Func<ApplyAlertsArgs, CancellationToken, Task>> _applyAlertsFunc;

    public AlertsGosHandler(
      IGOSAlertsEvents gosEventSender,
      Option<GOSObjectBroker> maybeObjectBroker,
      IObservableCache<Alert, AlertId> alerts,
      IObservableProperty<Option<AlertId>> selectedAlertId,
      IReadOnlyCollection<HiddenAlert> hiddenAlerts,
      bool longForm
    )
    {
      _gosEventSender = gosEventSender;
      _alerts = alerts;
      _hiddenAlerts = hiddenAlerts;
      _selectedAlertId = selectedAlertId;
      _longForm = longForm;

      // Without a broker nothing is registered, so protocol requests only arrive if something else
      // calls these methods.
      maybeObjectBroker.Iter(
        objectBroker => _disposeBag.Add(
          objectBroker.RegisterHandlerForTarget(_protocolActionPrefix, new GOSAlertsService(this))
        )
      );
    }

    public event Event<IEnumerable<GOSAlertsTypes.RemoveAlertInfo>> RemoveAlertsEvent;
    public event Event<AlertId> ScrollAlertIntoViewEvent;
    public event Event<IEnumerable<GOSAlertsTypes.AlertVisibilityInfo>> SetAlertsVisibilityEvent;
    public event Event<IEnumerable<GOSAlertsTypes.AlertVisibilityInfo>> UpdateAlertsVisibilityEvent;

    protected override ILogger Logger => _logger;

    public void Dispose()
    {
      _disposeBag.Dispose();
    }

    /// <summary>
    /// Passing null clears the delegate. A non-null delegate is accepted only when none is set; a
    /// second one is ignored with a warning, so replacing it requires passing null first.
    /// </summary>
    public void SetApplyAlertsFunc(Func<ApplyAlertsArgs, CancellationToken, Task> applyAlertsFunc)
    {
      if (applyAlertsFunc == null)
      {
        _applyAlertsFunc = Prelude.None;
        return;
      }

      if (_applyAlertsFunc.IsNone)
      {
        _applyAlertsFunc = applyAlertsFunc;
        return;
      }

      _logger.Warn("ApplyAlertsFunc is already registered");
    }

    public async Task<GOSNothing> ApplyAlerts(GOSAlertsTypes.ApplyAlertsRequest request)
    {
      // Because the method is async, this throw reaches the caller as a faulted task, like the
      // failures of the other handlers.
      if (request?.ApplyAlertsInfo == null)
      {
        _logger.Warn("ApplyAlerts: Invalid message received");
        throw new ArgumentException("Invalid JSON received.");
      }

      try
      {
        // When a delegate is set, it runs with the request info, the long-form flag and no
        // cancellation. When none is set, the faulted task is awaited here, so the catch below
        // also logs and rethrows it, producing two warnings.
        return await _applyAlertsFunc.MatchAsync(
          async func =>
          {
            await func(new ApplyAlertsArgs(request.ApplyAlertsInfo, _longForm), CancellationToken.None);
            return GOSNothing.Nothing;
          },
          () =>
          {
            _logger.Warn("ApplyAlerts: ApplyAlertsFunc is not registered");
            return Task.FromException<GOSNothing>(new Exception("ApplyAlertsFunc is not registered"));
          }
        );
      }
      catch (Exception e)
      {
        _logger.Warn(e, "ApplyAlerts: Error applying alerts");
        throw;
      }
    }

    public Task<GOSNothing> RemoveAlerts(GOSAlertsTypes.RemoveAlertsRequest request)
    {
      if (request?.RemoveAlertsInfo == null)
      {
        _logger.Warn("RemoveAlerts: Invalid message received");
        return Task.FromException<GOSNothing>(new Exception("Invalid JSON received."));
      }

      try
      {
        // Subscribers run synchronously here, so an exception they throw is caught and returned as
        // a faulted task.
        RemoveAlertsEvent?.Invoke(request.RemoveAlertsInfo);
        return Task.FromResult(GOSNothing.Nothing);
      }
      catch (Exception e)
      {
        _logger.Warn(e, "RemoveAlerts: Error removing alerts");
        return Task.FromException<GOSNothing>(e);
      }
    }

    public Task<GOSNothing> ScrollAlertIntoView(GOSAlertsTypes.ScrollAlertIntoViewRequest request)
    {
      if (request?.AlertId == null)
      {
        _logger.Warn("ScrollAlertIntoView: Invalid message received");
        return Task.FromException<GOSNothing>(new Exception("Invalid JSON received."));
      }

      try
      {
        // The protocol sends a plain string, which is wrapped into an AlertId before it is raised.
        ScrollAlertIntoViewEvent?.Invoke(new AlertId(request.AlertId));
        return Task.FromResult(GOSNothing.Nothing);
      }
      catch (Exception e)
      {
        _logger.Warn(e, "ScrollAlertIntoView: Error scrolling alert into view");
        return Task.FromException<GOSNothing>(e);
      }
    }

    public Task<GOSNothing> SetAlertsVisibility(GOSAlertsTypes.SetAlertsVisibilityRequest request)
    {
      if (request?.AlertsVisibilityInfo == null)
      {
        _logger.Warn("SetAlertsVisibility: Invalid message received");
        return Task.FromException<GOSNothing>(new Exception("Invalid JSON received."));
      }

      try
      {
        // Only the first entry with NoVisualCommit is recorded. For example, a request with two
        // such entries adds one id to the ignore list.
        request.AlertsVisibilityInfo
          .Find(v => v.Visibility == GOSAlertsTypes.AlertVisibility.NoVisualCommit)
          .Iter(v => _alertIdsIgnored.Add(v.AlertId));

        // The full visibility list is raised, including any entries recorded above.
        SetAlertsVisibilityEvent?.Invoke(request.AlertsVisibilityInfo);
        return Task.FromResult(GOSNothing.Nothing);
      }
      catch (Exception e)
      {
        _logger.Warn(e, "SetAlertsVisibility: Error setting alerts visibility");
        return Task.FromException<GOSNothing>(e);
      }
    }

    public Task<GOSNothing> UpdateAlertsVisibility(GOSAlertsTypes.UpdateAlertsVisibilityRequest request)
    {
      if (request?.AlertsVisibilityInfo == null)
      {
        _logger.Warn("UpdateAlertsVisibility: Invalid message received");
        return Task.FromException<GOSNothing>(new Exception("Invalid JSON received."));
      }

      try
      {
        // Same single-entry recording as SetAlertsVisibility, so a selection change caused by this
        // update is not echoed back.
        request.AlertsVisibilityInfo
          .Find(v => v.Visibility == GOSAlertsTypes.AlertVisibility.NoVisualCommit)
          .Iter(v => _alertIdsIgnored.Add(v.AlertId));

        UpdateAlertsVisibilityEvent?.Invoke(request.AlertsVisibilityInfo);
        return Task.FromResult(GOSNothing.Nothing);
      }
      catch (Exception e)
      {
        _logger.Warn(e, "UpdateAlertsVisibility: Error updating alerts visibility");
        return Task.FromException<GOSNothing>(e);
      }
    }

    public Task<GOSAlertsTypes.CardLayoutGroupCounts> GetCardLayoutGroupCounts(GOSNothing request)
    {
      try
      {
        // Groups hidden alerts by layout group and counts free and non-free alerts per group. For
        // example, a group with three hidden alerts of which one is free yields (group, 1, 2). An
        // empty collection yields an empty array.
        return Task.FromResult(
          new GOSAlertsTypes.CardLayoutGroupCounts(
            _hiddenAlerts
              .GroupBy(x => x.Fields.LayoutGroup)
              .Select(
                gr => new GOSAlertsTypes.CardLayoutGroupCount(
                  gr.Key,
                  gr.Count(x => x.Fields.IsFree),
                  gr.Count(x => !x.Fields.IsFree)
                )
              ).ToArray()
          )
        );
      }
      catch (Exception e)
      {
        _logger.Warn(e, "GetCardLayoutGroupCounts: Error getting card layout group counts");
        return Task.FromException<GOSAlertsTypes.CardLayoutGroupCounts>(e);
      }
    }

    public Task<GOSNothing> SubscribeToAlertCollection(GOSAlertsTypes.SubscribeToAlertCollectionRequest request)
    {
      // Connect first emits the cache's current contents as Add changes, so the web view receives
      // the existing alerts before later changes. Each call adds another subscription to the bag,
      // and only the latest one is kept for unsubscribing.
      _collectedSubscription = _alerts.Connect()
        .SubscribeX(SendChangeSet);
      _disposeBag.Add(_collectedSubscription);

      return Task.FromResult(GOSNothing.Nothing);
    }

    public Task<GOSNothing> UnsubscribeToAlertCollection(GOSNothing request)
    {
      // Disposes only the most recent subscription; earlier ones stay active until Dispose.
      _collectedSubscription?.Dispose();
      return Task.FromResult(GOSNothing.Nothing);
    }

    public Task<GOSNothing> SubscribeToSelectedAlert(GOSAlertsTypes.SubscribeToSelectedAlertRequest request)
    {
      // Each call adds a new subscription, and only the latest is referenced for unsubscribing.
      _selectedSubscription = _selectedAlertId
        .SubscribeX(SendSelectedAlertChanged);
      _disposeBag.Add(_selectedSubscription);

      return Task.FromResult(GOSNothing.Nothing);
    }

    public Task<GOSNothing> UnsubscribeToSelectedAlert(GOSNothing request)
    {
      _selectedSubscription?.Dispose();
      return Task.FromResult(GOSNothing.Nothing);
    }

    /// <summary>
    /// A None selection sends nothing. An id found in the ignore list is consumed and not sent, so
    /// each recorded entry suppresses exactly one notification.
    /// </summary>
    private void SendSelectedAlertChanged(Option<AlertId> alertId)
    {
      alertId.Iter(id =>
              {
                if (_alertIdsIgnored.Contains(id.Value))
                {
                  _alertIdsIgnored.Remove(id.Value);
                  return;
                }

                var request = new GOSAlertsEventsTypes.SelectedAlertChangedRequest(id.ToString());

                // The send is not awaited, and a failure is only logged through a continuation
                // that runs when the task faults.
                _gosEventSender.SelectedAlertChanged(request)
                  .ContinueWith(t => LogGosSendingError("Error encountered after sending SelectedAlertChanged", "applet.alerts.messageReceived", t), TaskContinuationOptions.OnlyOnFaulted);
              }
      );
    }

    private void SendChangeSet(IChangeSet<Alert, AlertId> changeSet)
    {
      // Keeps only Add and Remove reasons and drops every other change reason. For example, Add a,
      // Update b, Remove c becomes [Add a, Remove c].
      var alertCollectionChange = changeSet
        .Choose(c =>
        {
          switch (c.Reason)
          {
            case ChangeReason.Add:
              return Prelude.Some(new GOSAlertsEventsTypes.AlertCollectionChange(
                GOSAlertsEventsTypes.Operation.Add, c.Key.Value
              ));

            case ChangeReason.Remove:
              return Prelude.Some(new GOSAlertsEventsTypes.AlertCollectionChange(
                GOSAlertsEventsTypes.Operation.Remove, c.Key.Value
              ));
            default:
              return Prelude.None;
          }
        })
        .ToList();

      // A changeset with nothing left after filtering is not sent at all.
      if (!alertCollectionChange.Any())
      {
        return;
      }

      var command = new GOSAlertsEventsTypes.AlertCollectionChangedRequest(alertCollectionChange.ToArray());

      // Fire-and-forget like the selection notice; only faults are logged.
      _gosEventSender.AlertCollectionChanged(command)
        .ContinueWith(t => LogGosSendingError("Error encountered after sending AlertCollectionChanged", "applet.alerts.messageReceived", t), TaskContinuationOptions.OnlyOnFaulted);
    }
  }
}
