using System;
using Elvera.Common.Logging;
using Elvera.Env.Utils.ComObject;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation
{
    public static class UIAutomationHelper
    {
        /// <summary>
        /// The element itself or its nearest ancestor of the given control type, with the cache of
        /// the request; null when there is none or the walk fails.
        /// </summary>
        public static IUIAutomationElement GetNormalizedElementByControlType(
            IAutomationContext automationContext,
            IUIAutomationCacheRequest cacheRequest,
            IUIAutomationElement element,
            int controlTypeId,
            ILogger logger)
        {
            IUIAutomationCondition condition = null;
            try
            {
                condition = automationContext.Client.CreatePropertyCondition(UIA_PropertyIds.UIA_ControlTypePropertyId, controlTypeId);
                var normalized = automationContext.Client.CreateTreeWalker(condition).NormalizeElementBuildCache(element, cacheRequest);
                // The walk ends at the root when no ancestor matches.
                return normalized?.CurrentControlType == controlTypeId ? normalized : null;
            }
            catch (Exception ex)
            {
                logger.Debug(ex, "No element of control type {0} above the element", controlTypeId);
                return null;
            }
            finally
            {
                ComObjectHelper.SafeRelease(condition);
            }
        }
    }
}
