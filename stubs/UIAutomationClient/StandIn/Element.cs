// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// The client's reference to a node, with the cache its call fetched. Several references may
    /// stand for one node; they compare by node, as runtime ids do.
    /// </summary>
    internal sealed class Element : IUIAutomationElement
    {
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int UIA_E_ELEMENTNOTAVAILABLE = unchecked((int)0x80040201);

        private readonly Dictionary<int, object> cachedProperties;
        private readonly Dictionary<int, object> cachedPatterns;

        internal Element(UiNode node, IUIAutomationCacheRequest cacheRequest)
        {
            Node = node;
            if (cacheRequest is CacheRequest request)
            {
                cachedProperties = request.Properties.Distinct().ToDictionary(id => id, node.GetPropertyValue);
                cachedPatterns = request.Patterns.Distinct().ToDictionary(id => id, node.GetPattern);
            }
        }

        internal UiNode Node { get; }

        internal static UiNode NodeOf(IUIAutomationElement element) =>
            (element as Element)?.Node ?? throw new ArgumentException("Not an element of this desktop", nameof(element));

        public IUIAutomationElement FindFirst(TreeScope scope, IUIAutomationCondition condition) =>
            FindFirstBuildCache(scope, condition, null);

        public IUIAutomationElementArray FindAll(TreeScope scope, IUIAutomationCondition condition) =>
            FindAllBuildCache(scope, condition, null);

        public IUIAutomationElement FindFirstBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest)
        {
            var found = Search(scope, condition).FirstOrDefault();
            return found == null ? null : new Element(found, cacheRequest);
        }

        public IUIAutomationElementArray FindAllBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest) =>
            new ElementArray(Search(scope, condition).Select(n => (IUIAutomationElement)new Element(n, cacheRequest)).ToList());

        public IUIAutomationElement BuildUpdatedCache(IUIAutomationCacheRequest cacheRequest) =>
            new Element(Available(), cacheRequest);

        public object GetCurrentPattern(int patternId) => Available().GetPattern(patternId);

        public object GetCachedPattern(int patternId) =>
            cachedPatterns != null && cachedPatterns.TryGetValue(patternId, out var pattern)
                ? pattern
                : throw new COMException("Pattern not cached", E_INVALIDARG);

        public int[] GetRuntimeId() => Node.RuntimeId;

        public string CurrentName => Available().Name;

        public string CachedName => (string)Cached(UIA_PropertyIds.UIA_NamePropertyId);

        public string CurrentClassName => Available().ClassName;

        public string CachedClassName => (string)Cached(UIA_PropertyIds.UIA_ClassNamePropertyId);

        public int CurrentControlType => Available().ControlType;

        public int CachedControlType => (int)Cached(UIA_PropertyIds.UIA_ControlTypePropertyId);

        public int CurrentProcessId => Available().ProcessId;

        public IntPtr CurrentNativeWindowHandle => Available().NativeWindowHandle;

        public IntPtr CachedNativeWindowHandle => (IntPtr)Cached(UIA_PropertyIds.UIA_NativeWindowHandlePropertyId);

        public tagRECT CurrentBoundingRectangle => Available().BoundingRectangle;

        public tagRECT CachedBoundingRectangle => (tagRECT)Cached(UIA_PropertyIds.UIA_BoundingRectanglePropertyId);

        public override bool Equals(object obj) => obj is Element other && other.Node == Node;

        public override int GetHashCode() => Node.GetHashCode();

        public override string ToString() => Node.ToString();

        private object Cached(int propertyId) =>
            cachedProperties != null && cachedProperties.TryGetValue(propertyId, out var value)
                ? value
                : throw new COMException("Property not cached", E_INVALIDARG);

        /// <summary>A node no longer in the tree can't be reached any more.</summary>
        private UiNode Available() =>
            Node.IsInTree ? Node : throw new COMException("Element not available", UIA_E_ELEMENTNOTAVAILABLE);

        /// <summary>Depth first, each node before its children.</summary>
        private IEnumerable<UiNode> Search(TreeScope scope, IUIAutomationCondition condition)
        {
            var node = Available();
            var matches = (Condition)condition;
            if (scope.HasFlag(TreeScope.TreeScope_Element) && matches.Matches(node))
            {
                yield return node;
            }

            if (scope.HasFlag(TreeScope.TreeScope_Descendants))
            {
                foreach (var descendant in Descendants(node).Where(matches.Matches))
                {
                    yield return descendant;
                }
            }
            else if (scope.HasFlag(TreeScope.TreeScope_Children))
            {
                foreach (var child in node.Children.Where(matches.Matches))
                {
                    yield return child;
                }
            }
        }

        private static IEnumerable<UiNode> Descendants(UiNode node) =>
            node.Children.SelectMany(child => new[] { child }.Concat(Descendants(child)));
    }
}
