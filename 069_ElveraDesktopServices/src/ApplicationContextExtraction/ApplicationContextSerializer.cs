using System;
using System.Text.Json.Nodes;
using Elvera.Env.Utils.ComObject;
using Elvera.Utils.Automation.UIAutomation;
using UIAutomationClient;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Writes an element tree as the ApplicationContext JSON: each element as an object with its
    /// name and control type, the text of the text elements that hold no text elements of their own
    /// (as TextPatternExtractor picks them), and its children in raw-view order.
    /// </summary>
    public sealed class ApplicationContextSerializer : IApplicationContextSerializer
    {
        private readonly IAutomationContext _automationContext;
        private readonly IUIAutomationCacheRequest _cacheRequest;
        private readonly TextPatternExtractor _textPatternExtractor;

        public ApplicationContextSerializer(IAutomationContext automationContext)
        {
            _automationContext = automationContext;
            _cacheRequest = automationContext.Client.CreateCacheRequest();
            _cacheRequest.AddProperty((int)UIAutomationPropertyIds.ControlType);
            _cacheRequest.AddProperty((int)UIAutomationPropertyIds.Name);
            _cacheRequest.AddPattern(UIA_PatternIds.UIA_TextPatternId);
            _textPatternExtractor = new TextPatternExtractor(automationContext, _cacheRequest);
        }

        /// <summary>
        /// No element gives an empty context.
        /// </summary>
        public string SerializeElementTree(IUIAutomationElement rootElement)
        {
            if (rootElement == null)
            {
                return "{}";
            }

            return Serialize(rootElement.BuildUpdatedCache(_cacheRequest)).ToJsonString();
        }

        private JsonObject Serialize(IUIAutomationElement element)
        {
            var node = new JsonObject
            {
                ["name"] = element.CachedName,
                ["controlType"] = element.CachedControlType
            };

            var text = _textPatternExtractor.ExtractTextFromElement(element);
            if (text != null)
            {
                node["text"] = text;
            }

            IUIAutomationElementArray children = null;
            try
            {
                children = element.FindAllBuildCache(TreeScope.TreeScope_Children, _automationContext.Client.RawViewCondition, _cacheRequest);
                if (children.Length > 0)
                {
                    var array = new JsonArray();
                    for (var i = 0; i < children.Length; i++)
                    {
                        array.Add(Serialize(children.GetElement(i)));
                    }

                    node["children"] = array;
                }
            }
            finally
            {
                ComObjectHelper.SafeRelease(children);
            }

            return node;
        }
    }
}
