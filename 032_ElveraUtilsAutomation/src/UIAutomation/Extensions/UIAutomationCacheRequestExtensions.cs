/*
 * Fluent helpers that add several property or pattern ids to a cache request and return the same
 * request, so creation and setup chain in one expression.
 */
using System;
using System.Collections.Generic;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
  public static class UIAutomationCacheRequestExtensions
  {
    public static IUIAutomationCacheRequest AddProperties(this IUIAutomationCacheRequest cacheRequest, params int[] propertyIds)
    {
      foreach (int propertyId in propertyIds)
      {
        cacheRequest.AddProperty(propertyId);
      }

      return cacheRequest;
    }

    /// <summary>
    /// An exception from any id propagates, with earlier ids already added.
    /// </summary>
    public static IUIAutomationCacheRequest AddPatterns(this IUIAutomationCacheRequest cacheRequest, params int[] patternIds)
    {
      foreach (int patternId in patternIds)
      {
        cacheRequest.AddPattern(patternId);
      }

      return cacheRequest;
    }

    /// <summary>
    /// Unlike AddPatterns, a failing id does not stop the loop. Each failure is returned with its
    /// id, in input order, and an empty array means every id was added.
    /// </summary>
    public static (IUIAutomationCacheRequest, (int, Exception)[]) AddPatternsSafe(this IUIAutomationCacheRequest cacheRequest, params int[] patternIds)
    {
      var exceptions = new List<(int, Exception)>();

      foreach (int patternId in patternIds) {
        try {
          cacheRequest.AddPattern(patternId);
        } catch (Exception exc) {
          exceptions.Add((patternId, exc));
        }
      }

      return (cacheRequest, exceptions.ToArray());
    }
  }
}
