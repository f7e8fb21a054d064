// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
using System;

namespace UIAutomationClient
{
    /// <summary>
    /// One element of the tree. Cached members read what the cache request of the call that
    /// returned the element fetched, and throw for what it did not.
    /// </summary>
    public interface IUIAutomationElement
    {
        IUIAutomationElement FindFirst(TreeScope scope, IUIAutomationCondition condition);

        IUIAutomationElementArray FindAll(TreeScope scope, IUIAutomationCondition condition);

        IUIAutomationElement FindFirstBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest);

        IUIAutomationElementArray FindAllBuildCache(TreeScope scope, IUIAutomationCondition condition, IUIAutomationCacheRequest cacheRequest);

        IUIAutomationElement BuildUpdatedCache(IUIAutomationCacheRequest cacheRequest);

        object GetCurrentPattern(int patternId);

        object GetCachedPattern(int patternId);

        int[] GetRuntimeId();

        string CurrentName { get; }

        string CachedName { get; }

        string CurrentClassName { get; }

        string CachedClassName { get; }

        int CurrentControlType { get; }

        int CachedControlType { get; }

        int CurrentProcessId { get; }

        IntPtr CurrentNativeWindowHandle { get; }

        IntPtr CachedNativeWindowHandle { get; }

        tagRECT CurrentBoundingRectangle { get; }

        tagRECT CachedBoundingRectangle { get; }
    }
}
