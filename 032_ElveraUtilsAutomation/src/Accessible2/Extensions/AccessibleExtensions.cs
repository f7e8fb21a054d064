/*
 * Gets the IAccessible2 view of an MSAA object and reads its screen rectangle. The IAccessible2
 * lookup goes through QueryService instead of a cast. It returns null when the object lacks the
 * service provider, when the query throws (which is logged), or when the result is not an
 * IAccessible2.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Elvera.Utils.Automation.Accessible2.Interfaces;
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2.Extensions
{
    public static class AccessibleExtensions
    {
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public static IAccessible2 GetIAccessible2(this IAccessible accessible)
        {
            try {
                if (accessible is IComServiceProvider) {
                    var serviceProvider = (IComServiceProvider)accessible;
                    object oAccessible2;
                    Guid guidSvc = AutomationIdentifiers.SID_Accessible2;
                    Guid iidIA2 = AutomationIdentifiers.IID_IAccessible2;
                    serviceProvider.QueryService(ref guidSvc, ref iidIA2, out oAccessible2);
                    return oAccessible2 as IAccessible2;
                }
            } catch(Exception e) {
                _logger.Error(e,"IAccessible2 Query Failed");
            }

            return null;
        }

        public static Rect GetLocation(this IAccessible accessible)
        {
            // The final 0 asks about the object itself rather than a child; the four out values
            // are left, top, width and height.
            accessible.accLocation(out var x, out var y, out var width, out var height, 0);
            return new Rect(x, y, width, height);
        }
    }
}
