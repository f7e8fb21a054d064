/*
 * Streams server-driven UI components from an observable cache to the web view as batched
 * item-collection change events, and registers itself as the host.sdui handler when a broker is
 * given. A subscribe request starts a background task on the task runner. That task first pushes
 * the components that reference the currently selected alert, then subscribes to the cache's
 * changeset stream. Every change is translated, placed in a concurrent queue and drained in
 * batches of up to ten. Unsubscribing drops the stream subscription and empties the queue.
 * Disposal cancels a pending subscribe task through the shared token source and releases the
 * registration and the subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Diagnostics;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.Gos.Sdk;
using Elvera.SDUI.Core;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using LanguageExt;

namespace Elvera.Desktop.WebView.GosHandlers;

public class SduiGosHandler : AbstractGosHandler, IDisposable, IGOSSDUI
{
    public const string ProtocolVersion = "0.0.7";
    private const string _protocolActionPrefix = "host.sdui";
    private static readonly ILogger _logger = LoggingManager.GetLogger<SduiGosHandler>();
    private readonly DisposeBag _disposeBag = new();
    private readonly IGOSSDUIEvents _gosEventSender;
    private readonly DynamicData.IObservableCache<SDUIComponent, SDUIComponentId> _components;
    /// <summary>
    /// Holds translated changes waiting to be sent. EnqueueChanges fills it, SendChanges drains it,
    /// and ClearQueue empties it on each subscribe and each unsubscribe.
    /// </summary>
    private readonly ConcurrentQueue<GOSSDUIEventsTypes.ItemCollectionChange> _changeQueue = new();
    private readonly ITaskRunner _taskRunner;
    /// <summary>
    /// This one token source is shared by every subscribe call. Once it is cancelled, any later
    /// subscribe task that checks the token returns without subscribing.
    /// </summary>
    private readonly CancellationTokenSource _cancelComponentSubscribingCTS = new();
    private readonly IObservableProperty<Option<AlertId>> _selectedAlertId;
    private IDisposable? _subscription;
    /// <summary>
    /// True while SendChanges is looping. EnqueueChanges then only adds to the queue, and the
    /// running loop picks the new items up because it rechecks the count.
    /// </summary>
    private bool _isSending;
    private bool _disposed;
    protected override ILogger Logger => _logger;

    public SduiGosHandler(
        IGOSSDUIEvents gosEventSender,
        Option<GOSObjectBroker> maybeObjectBroker,
        IObservableCache<SDUIComponent, SDUIComponentId> components,
        IObservableProperty<Option<AlertId>> selectedAlertId,
        ITaskRunner taskRunner)
    {
        _gosEventSender = gosEventSender;
        _components = components;
        _selectedAlertId = selectedAlertId;
        _taskRunner = taskRunner;

        maybeObjectBroker.Iter(objectBroker =>
        {
            // The registration goes into the dispose bag, so Dispose unregisters the handler along
            // with disposing the token source.
            _disposeBag.Add(objectBroker.RegisterHandlerForTarget(_protocolActionPrefix, new GOSSDUIService(this)));
        });
        _disposeBag.Add(_cancelComponentSubscribingCTS);
    }

    public void Dispose()
    {
        // Cancelling must come before the dispose bag runs, because the bag disposes this token
        // source and cancelling a disposed source throws.
        _cancelComponentSubscribingCTS.Cancel();
        _disposeBag.Dispose();
        if (_subscription is not null)
        {
            _subscription.Dispose();
            _subscription = null;
        }
        _disposed = true;
    }

    public Task<GOSNothing> SubscribeToItemCollection(GOSSDUITypes.SubscribeToItemCollectionRequest request)
    {
        // A null request or a missing ReplayState counts as true, so by default the first
        // changeset carries the whole cache as Adds. When it is false, SkipInitial drops that
        // snapshot and only later changes are forwarded.
        var replayState = request?.ReplayState ?? true;
        var changeset = _components.Connect();
        if (!replayState)
        {
            changeset = changeset.SkipInitial();
        }
        // Changes still pending from an earlier subscription are dropped before the new one
        // starts.
        ClearQueue();
        // After disposal the call still completes normally but starts no work.
        if (_disposed)
        {
            return Task.FromResult(GOSNothing.Nothing);
        }
        var cancellationToken = _cancelComponentSubscribingCTS.Token;
        // The work is handed to the task runner and not awaited, so the request returns Nothing at
        // once, before any component is sent.
        _taskRunner.Run(() =>
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }
                            // This runs only when an alert id is selected. Each cached component
                            // whose ReferencedAlerts contains the id's string form is sent as an
                            // Add before the live stream is attached.
                            _selectedAlertId.Value.Iter(alertId =>
                            {
                                // add alert highlights components from the currently selected alert
                                var cs = new ChangeSet<SDUIComponent, SDUIComponentId>();
                                cs.AddRange(_components.KeyValues
                                                       .Where(keyValuePair => keyValuePair.Value.ReferencedAlerts.Contains(alertId.ToString()))
                                                       .Select(keyValuePair => new Change<SDUIComponent, SDUIComponentId>(
                                                                   ChangeReason.Add,
                                                                   keyValuePair.Key,
                                                                   keyValuePair.Value)));
                                EnqueueChanges(cs);
                            });
                            // components were loaded, we can subscribe to future changes
                            _subscription?.Dispose();
                            // The earlier subscription is disposed first, so only one changeset
                            // stream feeds the queue.
                            _subscription = changeset.SubscribeX(EnqueueChanges);
                            // Adding the subscription to the dispose bag lets Dispose release it
                            // even after it has been replaced here.
                            _disposeBag.Add(_subscription);
                        }, cancellationToken)
                 .DontAwait("task execution");
        return Task.FromResult(GOSNothing.Nothing);
    }

    public Task<GOSNothing> UnsubscribeToItemCollection(GOSNothing request)
    {
        // Disposing the stream stops new changes, and clearing the queue discards any that were
        // not yet sent.
        _subscription?.Dispose();
        _subscription = null;
        ClearQueue();

        return Task.FromResult(GOSNothing.Nothing);
    }

    private void ClearQueue()
    {
        // Discards items one by one until TryDequeue reports the queue is empty.
        while (_changeQueue.TryDequeue(out _))
        {
        }
    }

    private void EnqueueChanges(IChangeSet<SDUIComponent, SDUIComponentId> changeSet)
    {
        // Add and Update carry the component's Root serialized to JSON, and Remove carries only
        // the id with no payload. Choose drops every other reason, such as Refresh or Moved.
        changeSet.Choose<Change<SDUIComponent, SDUIComponentId>, GOSSDUIEventsTypes.ItemCollectionChange>(c => c.Reason switch
         {
             ChangeReason.Add => new GOSSDUIEventsTypes.ItemCollectionChange(
                 GOSSDUIEventsTypes.Operation.Add,
                 GOSSDUIEventsTypes.OperationV2.Add,
                 c.Current.Id.ToString(),
                 JsonSerializer.SerializeToNode(c.Current.Root)),
             ChangeReason.Update => new GOSSDUIEventsTypes.ItemCollectionChange(
                 GOSSDUIEventsTypes.Operation.Update,
                 GOSSDUIEventsTypes.OperationV2.Update,
                 c.Current.Id.ToString(),
                 JsonSerializer.SerializeToNode(c.Current.Root)),
             ChangeReason.Remove => new GOSSDUIEventsTypes.ItemCollectionChange(
                 GOSSDUIEventsTypes.Operation.Remove,
                 GOSSDUIEventsTypes.OperationV2.Remove,
                 c.Current.Id.ToString(),
                 Option<JsonNode?>.None),
             _ => Option<GOSSDUIEventsTypes.ItemCollectionChange>.None
         })
         .Iter(change =>
         {
             _changeQueue.Enqueue(change);
         });

        // A new drain loop starts only when none is running; otherwise the items just queued are
        // sent by the loop already in progress.
        if (_isSending is false)
        {
            SendChanges();
        }
    }

    private void SendChanges()
    {
        _isSending = true;
        while (_changeQueue.Count > 0)
        {
            var changes = new List<GOSSDUIEventsTypes.ItemCollectionChange>();
            // Each batch holds at most 10 changes. For example, 23 queued changes go out as
            // batches of 10, 10 and 3, each reporting 13, 3 and 0 changes still remaining.
            for (int i = 0; i < 10 && _changeQueue.TryDequeue(out var change); i++)
            {
                changes.Add(change);
            }
            // Stops the loop if the queue was emptied between the count check and the dequeue, for
            // example by ClearQueue.
            if (changes.Any() is false)
            {
                break;
            }
            var request = new GOSSDUIEventsTypes.ItemCollectionChangedRequest(changes.ToArray(), _changeQueue.Count);
            // The send is not awaited, so batches are dispatched in dequeue order without waiting
            // for replies. Only faulted sends are logged, through the base class helper.
            _gosEventSender.ItemCollectionChanged(request)
                           .ContinueWith(t => LogGosSendingError(
                                             "Error encountered after sending applet.sdui.itemCollectionChanged",
                                             "applet.sdui.itemCollectionChanged",
                                             t),
                                         TaskContinuationOptions.OnlyOnFaulted);
        }
        _isSending = false;
    }
}
