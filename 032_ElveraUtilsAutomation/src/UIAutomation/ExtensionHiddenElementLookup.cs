/*
 * Reads data published through a hidden accessibility element under a document element and parses
 * it as JSON. The constructor builds the search condition, a match-anything condition and a Name
 * cache request once per client, and FindExtensionHiddenElement reuses them on every call. The
 * hidden element is the direct child named "elvera-integration". The cached Name of its first
 * child holds the JSON text, which becomes an ExtensionHiddenElementData.
 */
using System;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using Newtonsoft.Json;
using NLog;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation
{
  public class ExtensionHiddenElementLookup
  {
    private const string _extensionHiddenElementName = "elvera-integration";
    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

    private readonly IUIAutomationCondition _findExtensionHiddenElementCondition;
    private readonly IUIAutomationCondition _findExtensionHiddenElementInnerContentCondition;
    private readonly IUIAutomationCacheRequest _extensionHiddenElementInnerContentCacheRequest;

    public ExtensionHiddenElementLookup(IUIAutomation client)
    {
      _findExtensionHiddenElementCondition =
          client.CreatePropertyCondition(UIAutomationClient.UIA_PropertyIds.UIA_NamePropertyId,
              _extensionHiddenElementName);

      // Matches any element, so the search below takes the hidden element's first child whatever
      // it is.
      _findExtensionHiddenElementInnerContentCondition = client.CreateTrueCondition();

      _extensionHiddenElementInnerContentCacheRequest = client
          .CreateCacheRequest()
          .AddProperties
          (
              UIA_PropertyIds.UIA_NamePropertyId
          );
    }

    public ExtensionHiddenElementData FindExtensionHiddenElement(IUIAutomationElement htmlDocument)
    {
      string hiddenElementInnerContent;
      try
      {
        var hiddenElement = htmlDocument.FindFirst(TreeScope.TreeScope_Children, _findExtensionHiddenElementCondition);
        _logger.Debug($"Extension hidden element. Hidden element. Search Result: {hiddenElement != null}");
        // The child is fetched with Name in its cache, which CachedName reads below; a missing
        // hidden element short-circuits to null content.
        var hiddenElementInnerContentElement = hiddenElement?.FindFirstBuildCache(TreeScope.TreeScope_Children, _findExtensionHiddenElementInnerContentCondition, _extensionHiddenElementInnerContentCacheRequest);
        _logger.Debug($"Extension hidden element. Hidden element. Content element result: {hiddenElementInnerContentElement != null}");
        hiddenElementInnerContent = hiddenElementInnerContentElement?.CachedName;
        _logger.Debug("Extension hidden element. Hidden element inner content: |" + hiddenElementInnerContent + "|");
        // Null or empty content ends the lookup with null before reaching the JSON parser.
        if (string.IsNullOrEmpty(hiddenElementInnerContent))
        {
          return null;
        }
      }
      catch (Exception e)
      {
        _logger.Warn(e, "Extension hidden element. Error. Integration.");
        return null;
      }

      // Parsing has its own try, so a malformed payload is logged as an error while search
      // failures above are warnings; either way the caller gets null.
      try
      {
        return JsonConvert.DeserializeObject<ExtensionHiddenElementData>(hiddenElementInnerContent);
      }
      catch (Exception e)
      {
        _logger.Error(e, "Extension hidden element. Error. Parse.");
        return null;
      }
    }
  }
}
