// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// The desktop: the root of the tree, the keyboard focus, and the event subscriptions of the
    /// clients. Events reach their handlers on UI Automation's own thread, one after another.
    /// </summary>
    public static class UiDesktop
    {
        private static readonly List<Subscription> subscriptions = new List<Subscription>();
        private static readonly BlockingCollection<Action> deliveries = new BlockingCollection<Action>();

        static UiDesktop()
        {
            new Thread(() =>
            {
                foreach (var delivery in deliveries.GetConsumingEnumerable())
                {
                    try
                    {
                        delivery();
                    }
                    catch (Exception)
                    {
                        // A handler's failure is its own: UI Automation goes on with the next event.
                    }
                }
            }) { IsBackground = true, Name = "UI Automation events" }.Start();
        }

        public static UiNode Root { get; } = new UiNode(UIA_ControlTypeIds.UIA_PaneControlTypeId, "Desktop 1", "#32769");

        public static UiNode FocusedNode { get; private set; }

        /// <summary>The user moves the keyboard focus to node.</summary>
        public static void Focus(UiNode node)
        {
            FocusedNode = node;
            foreach (var subscription in Matching(UIA_EventIds.UIA_AutomationFocusChangedEventId, node))
            {
                Deliver(subscription, sender => ((IUIAutomationFocusChangedEventHandler)subscription.Handler).HandleFocusChangedEvent(sender), node);
            }
        }

        internal static void Subscribe(Subscription subscription)
        {
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }
        }

        /// <summary>
        /// Removes the subscriptions of handler for eventId on node (any node for focus); a
        /// removal that matches none fails, as UI Automation's does.
        /// </summary>
        internal static void Unsubscribe(int eventId, UiNode node, object handler)
        {
            lock (subscriptions)
            {
                if (subscriptions.RemoveAll(s => s.EventId == eventId && s.Handler == handler && (node == null || s.Node == node)) == 0)
                {
                    throw new ArgumentException("No such event handler");
                }
            }
        }

        internal static void RaiseAutomationEvent(UiNode node, int eventId)
        {
            foreach (var subscription in Matching(eventId, node))
            {
                Deliver(subscription, sender => ((IUIAutomationEventHandler)subscription.Handler).HandleAutomationEvent(sender, eventId), node);
            }
        }

        internal static void RaisePropertyChanged(UiNode node, int propertyId, object newValue)
        {
            foreach (var subscription in Matching(UIA_EventIds.UIA_AutomationPropertyChangedEventId, node)
                         .Where(s => s.Properties.Contains(propertyId)))
            {
                Deliver(subscription, sender => ((IUIAutomationPropertyChangedEventHandler)subscription.Handler)
                    .HandlePropertyChangedEvent(sender, propertyId, newValue), node);
            }
        }

        /// <summary>
        /// A child added is sent by the child itself, a child removed by its former parent; both
        /// carry the child's runtime id.
        /// </summary>
        internal static void RaiseStructureChanged(UiNode sender, UiNode child, StructureChangeType changeType)
        {
            foreach (var subscription in Matching(UIA_EventIds.UIA_StructureChangedEventId, sender))
            {
                Deliver(subscription, element => ((IUIAutomationStructureChangedEventHandler)subscription.Handler)
                    .HandleStructureChangedEvent(element, changeType, child.RuntimeId), sender);
            }
        }

        private static List<Subscription> Matching(int eventId, UiNode source)
        {
            lock (subscriptions)
            {
                return subscriptions.Where(s => s.EventId == eventId && (s.Node == null || InScope(s.Node, s.Scope, source))).ToList();
            }
        }

        private static bool InScope(UiNode root, TreeScope scope, UiNode node)
        {
            if (node == root)
            {
                return scope.HasFlag(TreeScope.TreeScope_Element);
            }

            if (node.Parent == root)
            {
                return scope.HasFlag(TreeScope.TreeScope_Children) || scope.HasFlag(TreeScope.TreeScope_Descendants);
            }

            for (var ancestor = node.Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                if (ancestor == root)
                {
                    return scope.HasFlag(TreeScope.TreeScope_Descendants);
                }
            }

            return false;
        }

        /// <summary>The sender is built with the subscription's cache request when it is raised.</summary>
        private static void Deliver(Subscription subscription, Action<IUIAutomationElement> call, UiNode sender)
        {
            var element = new Element(sender, subscription.CacheRequest);
            deliveries.Add(() => call(element));
        }

        internal sealed class Subscription
        {
            public int EventId;
            public UiNode Node;
            public TreeScope Scope;
            public CacheRequest CacheRequest;
            public object Handler;
            public int[] Properties;
        }
    }
}
