using System;
using System.Linq;
using Elvera.Common.Logging;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using UIAutomationClient;

namespace Elvera.Desktop.Services.ApplicationContextExtraction;

/// <summary>
/// Utility class for extracting text from UIAutomation elements using TextPattern pattern.
/// This utility checks for TextPattern availability and extracts the current text from whole element.
/// </summary>
public class TextPatternExtractor
{
    private static readonly ILogger _logger = LoggingManager.GetLogger<TextPatternExtractor>();

    /// <summary>
    /// The same list decides both which elements qualify and which children disqualify a parent, so
    /// editing it changes both rules.
    /// </summary>
    private static readonly int[] _safeTextControlTypes = new[]
    {
        50004, // Edit
        50020, // Text
        50030, // Document
        50025, // Custom
    };
    
    private readonly IAutomationContext _automationContext;
    private readonly IUIAutomationCacheRequest _cacheRequest;

    public TextPatternExtractor(IAutomationContext automationContext, IUIAutomationCacheRequest cacheRequest)
    {
        _automationContext = automationContext;
        _cacheRequest = cacheRequest;
    }

    /// <summary>
    /// Determines if an element should be used for text extraction based on control type and children.
    /// Only allows text elements that are containers (no text elements in children).
    /// </summary>
    /// <param name="element">The element to check</param>
    /// <returns>True if the element should be used for text extraction</returns>
    public bool ShouldExtractText(IUIAutomationElement? element)
    {
        // A cached control type of zero means the type was not available in the cache, so the
        // element is rejected instead of guessed.
        if (element == null || element.CachedControlType == 0)
        {
            return false;
        }
        int controlType = element.CachedControlType;

        if (!_safeTextControlTypes.Contains(controlType))
        {
            return false;
        }

        try
        {
            // Get all children of the element
            IUIAutomationCondition condition = _automationContext.Client.RawViewCondition;
            // The raw view is used so children hidden from the control and content views still
            // count as nested text.
            IUIAutomationElementArray children = element.FindAllBuildCache(
                TreeScope.TreeScope_Children,
                condition,
                _cacheRequest);

            // Check if any child is a text element
            for (int i = 0; i < children.Length; i++)
            {
                IUIAutomationElement? child = children.GetElement(i);
                if (child == null || child.CachedControlType == 0)
                {
                    continue;
                }

                int childControlType = child.CachedControlType;
                // Any nested text-like child means the text is taken from that child instead,
                // which avoids reading the same text twice at parent and child level.
                if (_safeTextControlTypes.Contains(childControlType))
                {
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            _logger.Debug($"Failed to check children for nested text: {ex.Message}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Extracts text from whole element if it supports TextPattern and passes validation criteria.
    /// Only allows container-level elements (no text elements in children).
    /// </summary>
    /// <param name="element">The element to extract text from</param>
    /// <returns>The extracted text, or null if extraction failed or element is not suitable</returns>
    public string? ExtractTextFromElement(IUIAutomationElement? element)
    {
        try
        {
            if (!this.ShouldExtractText(element))
            {
                return null;
            }

            // The pattern is read from the cache, so it is only found if the cache request asked
            // for TextPattern.
            IUIAutomationTextPattern? textPattern = element!.GetCachedPattern<IUIAutomationTextPattern>();
            IUIAutomationTextRange? documentRange = textPattern?.DocumentRange;

            // Passing -1 asks for the whole range with no length limit; a missing pattern or range
            // yields null.
            return documentRange?.GetText(-1);
        }
        catch (Exception ex)
        {
            _logger.Warn($"Failed to extract text from element: {ex.Message}");
            return null;
        }
    }
}
