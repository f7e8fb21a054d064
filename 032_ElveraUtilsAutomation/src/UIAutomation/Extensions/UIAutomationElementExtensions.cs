/*
 * Extension helpers over UI Automation elements. They cover parent lookup and upward enumeration
 * in the raw view, an ancestor search along a path of conditions, and clipping a visible rectangle
 * against one ancestor's bounds. They also provide typed pattern retrieval through a
 * type-to-pattern-id map, plus factories that create a listener, start it and return its disposal
 * token. Tree walks apply a cache request, so the returned elements carry the cached properties
 * that later reads such as SetVisibleBoundsIntersection rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elvera.Utils.Automation.UIAutomation.EventListeners;
using Elvera.Utils.Automation.Utils;
using Elvera.Utils.NativeWorkerThread;
using JetBrains.Annotations;
using NLog;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
    public static class UIAutomationElementExtensions
    {
        private const string DisplayParentClassName = "#32769";
        private const string ChromeWidgetClassName = "Chrome_RenderWidgetHostHWND";
        private const int TabItemControlTypeId = 50019;
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        [CanBeNull]
        public static IUIAutomationElement GetCurrentParent(this IUIAutomationElement element, IAutomationContext automationContext, IUIAutomationCacheRequest cacheRequest) =>
            automationContext.Client.RawViewWalker.GetParentElementBuildCache(element, cacheRequest);

        public static ParentElementList EnumerateWithAncestors(
            this IUIAutomationElement element,
            IUIAutomationCacheRequest cacheRequest,
            IUIAutomation client) =>
            new ParentElementList(element, cacheRequest, client);

        /// <summary>
        /// Reads only cached control type, class name and bounding rectangle, so the parent must
        /// have been fetched with a cache request covering them. Tab items return false without
        /// clipping. Facebook domains and the two named window classes return true, also without
        /// clipping. Otherwise visibleBounds is clipped in place, and the method returns true only
        /// when the clip is empty or, for Edge, the class is Internet Explorer_Server.
        /// </summary>
        public static bool SetVisibleBoundsIntersection(
            this IUIAutomationElement parent,
            bool isMicrosoftEdge,
            ref tagRECT visibleBounds,
            string domain)
        {
            var invalid = false;

            if (parent.CachedControlType == TabItemControlTypeId)
            {
                return false;
            }

            // We have found that we cannot reliably search for certain children (facebook);
            // and they are not particularly important just by themselves. We bypass this search by always returning true.
            // If the text is not shown the way we expect it, we simply do not show suggestions - this seems to be the safest option.
            if (domain?.EndsWith("facebook.com") == true)
            {
                return true;
            }

            if (parent.CachedClassName == DisplayParentClassName || parent.CachedClassName == ChromeWidgetClassName)
            {
                return true;
            }

            visibleBounds = visibleBounds.Intersection(parent.CachedBoundingRectangle);

            if ((isMicrosoftEdge && parent.CachedClassName == "Internet Explorer_Server") || visibleBounds.IsEmpty())
            {
                invalid = true;
            }

            return invalid;
        }

        /// <summary>
        /// Applies the conditions in order. The first is tested against the element itself; if that
        /// fails, a walker filtered by the condition finds the nearest matching ancestor. Each
        /// later condition walks up from the previous match. With three conditions, the result is
        /// the nearest ancestor matching the third, found above the match for the second, which
        /// lies above the match for the first. A null at any step keeps every later step null, and
        /// an empty path returns null.
        /// </summary>
        [CanBeNull]
        public static IUIAutomationElement SearchAncestor(
            this IUIAutomationElement element,
            IReadOnlyCollection<IUIAutomationCondition> ancestorConditionPath,
            IUIAutomation client,
            IUIAutomationCacheRequest cacheRequest)
        {
            // This flag is captured by the aggregate lambda, so only the first step tries matching
            // the starting element itself.
            var first = true;
            return Time.Measure(
                func: () =>
                      {
                          if (!ancestorConditionPath.Any())
                          {
                              return null;
                          }

                          return ancestorConditionPath.Aggregate(
                              element,
                              (current, condition) =>
                              {
                                  if (current == null)
                                  {
                                      return null;
                                  }

                                  IUIAutomationElement descendant = null;
                                  if (first)
                                  {
                                      first = false;
                                      descendant = element.FindFirstBuildCache(
                                          TreeScope.TreeScope_Element,
                                          condition,
                                          cacheRequest);
                                  }

                                  return descendant ?? client.CreateTreeWalker(condition)
                                             .GetParentElementBuildCache(current, cacheRequest);
                              });
                      },
                action: timeSpan =>
                        {
                            _logger.Trace(
                                $"Searching for ancestor time: {timeSpan.TotalMilliseconds}ms");
                        });
        }

        /// <summary>
        /// Looks up the pattern id for T in a type map and casts the cached pattern to T. It
        /// returns null when T has no mapping (logged as a warning), when the call throws (logged
        /// as an error), or when the cast fails.
        /// </summary>
        public static T GetCachedPattern<T>(this IUIAutomationElement element) where T : class
        {
            if (AutomationContextInstance.PatternIdentifiers.TryGetValue(typeof(T), out var patternIdentifier))
            {
                try
                {
                    return element.GetCachedPattern(patternIdentifier) as T;
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Failed to get cached parent element");
                    return default(T);
                }
            }
            _logger.Warn($"Cannot find pattern identifier. Element type = {typeof(T)}");
            return default(T);
        }

        /// <summary>
        /// Works like GetCachedPattern but queries the live element; an unmapped T returns null
        /// without logging.
        /// </summary>
        public static T GetCurrentPattern<T>(this IUIAutomationElement element) where T : class
        {
            if (AutomationContext.PatternIdentifiers.TryGetValue(typeof(T), out var patternIdentifier))
            {
                try
                {
                    return element.GetCurrentPattern(patternIdentifier) as T;
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Failed to get current parent element");
                    return default(T);
                }
            }

            return default(T);
        }

        /// <summary>
        /// Only queues the registration on the worker thread, so events raised before that runs are
        /// not delivered; disposing the returned token removes the handler.
        /// </summary>
        public static IDisposable AddAutomationEventHandler(
            this IUIAutomationElement element,
            IAutomationContext automationContext,
            TreeScope scope,
            int eventId,
            IUIAutomationCacheRequest cacheRequest,
            Action<IUIAutomationElement, int> handler)
        {
            return new AutomationEventListener(automationContext, element, scope, eventId, cacheRequest, handler)
                .StartListening();
        }

        public static IDisposable AddPropertyChangedEventHandler(
            this IUIAutomationElement element,
            IAutomationContext automationContext,
            TreeScope scope,
            int[] propertyArray,
            IUIAutomationCacheRequest cacheRequest,
            Action<IUIAutomationElement, int, object> handler)
        {
            return new PropertyChangedEventListener(
                    automationContext,
                    element,
                    scope,
                    propertyArray,
                    cacheRequest,
                    handler)
                .StartListening();
        }

        /// <summary>
        /// The handler later receives the runtime id as an int array inside its Array parameter.
        /// </summary>
        public static IDisposable AddStructureChangedEventHandler(
            this IUIAutomationElement element,
            IAutomationContext automationContext,
            TreeScope scope,
            IUIAutomationCacheRequest cacheRequest,
            Action<IUIAutomationElement, StructureChangeType, Array> handler)
        {
            return new StructureChangedEventListener(automationContext, element, scope, cacheRequest, handler)
                .StartListening();
        }

        /// <summary>
        /// A value-type sequence that repeats the whole walk on every enumeration; nothing is kept
        /// between enumerations.
        /// </summary>
        public readonly struct ParentElementList : IEnumerable<IUIAutomationElement>
        {
            private readonly IUIAutomation _client;
            private readonly IUIAutomationElement _element;
            private readonly IUIAutomationCacheRequest _cacheRequest;

            public ParentElementList(
                IUIAutomationElement element,
                IUIAutomationCacheRequest cacheRequest,
                IUIAutomation client)
            {
                _client = client;
                _element = element;
                _cacheRequest = cacheRequest;
            }

            public IEnumerator<IUIAutomationElement> GetEnumerator()
            {
                var walker = _client.RawViewWalker;

                IUIAutomationElement element;
                try
                {
                    // Re-fetches the starting element with the cache request applied, since a true
                    // condition at element scope matches only that element. Any failure here
                    // yields an empty sequence.
                    element = _element.FindFirstBuildCache(
                        TreeScope.TreeScope_Element,
                        _client.CreateTrueCondition(),
                        _cacheRequest);
                }
                catch
                {
                    _logger.Debug($"Error retrieving first element in enumerator function in UIAutomationElementExtensions:GetEnumerator()");
                    yield break;
                }

                // Yields the element first, then each raw-view parent until
                // GetParentElementBuildCache returns null past the root; exceptions during this
                // walk are not caught.
                while (element != null)
                {
                    yield return element;

                    element = walker.GetParentElementBuildCache(element, _cacheRequest);
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
