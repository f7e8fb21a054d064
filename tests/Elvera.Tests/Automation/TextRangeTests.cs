using System.Collections.Generic;
using System.Linq;
using Elvera.Utils.Automation.Accessible2.Extensions;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using Elvera.Utils.Automation.Utils;
using IAccessible2Lib;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;

namespace Elvera.Tests.Automation
{
    /// <summary>
    /// The text range helpers over a field of the stand-in's tree: ranges by offset, endpoints,
    /// overlap, line rectangles as edges, visible-bounds clipping, and IAccessible2 text attributes.
    /// </summary>
    public class TextRangeTests
    {
        private static readonly IAutomationContext Context = AutomationContextInstance.WrapStatic();

        private static tagRECT Rect(int left, int top, int right, int bottom) =>
            new tagRECT { left = left, top = top, right = right, bottom = bottom };

        private static IUIAutomationElement Find(string name, IUIAutomationCacheRequest cacheRequest) =>
            Context.Client.GetRootElement().FindFirstBuildCache(TreeScope.TreeScope_Descendants,
                Context.Client.CreatePropertyCondition(UIA_PropertyIds.UIA_NamePropertyId, name), cacheRequest);

        [Fact]
        public void Ranges_rectangles_and_attributes_are_computed_from_the_field()
        {
            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, "Ranges - Browser", "Chrome_WidgetWin_1"));
            var field = window.Add(new UiNode(UIA_ControlTypeIds.UIA_EditControlTypeId, "Range field")
            {
                Text = "Hello world\nsecond line",
                BoundingRectangle = Rect(100, 50, 400, 100),
                Accessible2 = true,
            }.AddTextAttributes(0, 12, @"font-family:Segoe UI;font-size:12pt;color:rgb(0\,0\,0)"));
            var cacheRequest = Context.Client.CreateCacheRequest().AddPatterns(UIA_PatternIds.UIA_TextPatternId);
            var element = Find("Range field", cacheRequest);
            var textPattern = element.GetCachedPattern<IUIAutomationTextPattern>();

            var world = textPattern.GetTextRangeDeprecated(6, 5);
            Assert.Equal("world", world.GetText());
            Assert.True(world.EndEndpoint().Compare(world.StartEndpoint()) > 0);
            Assert.True(world.IntersectsWith(textPattern.GetTextRangeDeprecated(8, 6)));
            Assert.False(world.IntersectsWith(textPattern.GetTextRangeDeprecated(0, 5)));

            var caret = world.Clone();
            caret.EndEndpoint().MoveTo(caret.StartEndpoint());
            Assert.True(caret.IsEmpty());
            caret.EndEndpoint().MoveBy(TextUnit.TextUnit_Character, 3);
            Assert.Equal("wor", caret.GetText());

            // "world\nseco": one rectangle per line, width and height turned into right and bottom.
            var rectangles = textPattern.GetTextRangeDeprecated(6, 10).GetBoundingRects();
            Assert.Equal(new[] { Rect(148, 50, 188, 66), Rect(100, 66, 132, 82) }, rectangles);
            Assert.Equal(Rect(148, 50, 160, 66), rectangles[0].Intersection(Rect(0, 0, 160, 200)));
            Assert.True(rectangles[1].Intersection(Rect(200, 0, 300, 60)).IsEmpty());

            var accessibleText = (IAccessibleText)Context.Client.GetRootElement()
                .FindFirst(TreeScope.TreeScope_Descendants, Context.Client.CreatePropertyCondition(UIA_PropertyIds.UIA_NamePropertyId, "Range field"))
                .GetCurrentPattern<IUIAutomationLegacyIAccessiblePattern>().GetIAccessible2("chrome.exe");
            var attributes = accessibleText.GetTextAttributesAtOffset(7);
            Assert.Equal(("Segoe UI", "12pt", "rgb(0,0,0)"),
                (attributes.FontFamily.IfNone(""), attributes.FontSize.IfNone(""), attributes.FontColor.IfNone("")));
            Assert.True(attributes.BackgroundColor.IsNone);
            Assert.True(accessibleText.GetTextAttributesAtOffset(15).FontFamily.IsNone);
            UiDesktop.Root.Remove(window);
        }

        [Fact]
        public void Attribute_strings_parse_by_their_escape_and_repeat_rules()
        {
            var attributes = Accessible2AttributesParser.ParseAttributes(
                @"tag:img;src:data:image/png\;base64\,iVBORw0KGgo;note:a\:b\;c;flag;size:1;size:2");
            Assert.Equal(new Dictionary<string, string>
            {
                ["tag"] = "img",
                ["src"] = "data:image/png;[TRUNCATED_BASE_64_STRING]",
                ["note"] = "a:b;c",
                ["flag"] = "",
                ["size"] = "2",
            }, attributes);
            Assert.Empty(Accessible2AttributesParser.ParseAttributes(" "));
        }

        [Fact]
        public void Visible_bounds_shrink_through_ancestors_until_one_hides_the_element()
        {
            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, "Bounds window", "Notepad")
                { BoundingRectangle = Rect(0, 0, 100, 100) });
            window.Add(new UiNode(UIA_ControlTypeIds.UIA_TabItemControlTypeId, "Bounds tab", "Tab") { BoundingRectangle = Rect(500, 500, 600, 600) });
            var cacheRequest = Context.Client.CreateCacheRequest().AddProperties(UIA_PropertyIds.UIA_ControlTypePropertyId,
                UIA_PropertyIds.UIA_ClassNamePropertyId, UIA_PropertyIds.UIA_BoundingRectanglePropertyId);

            var visible = Rect(50, 50, 200, 200);
            Assert.False(Find("Bounds window", cacheRequest).SetVisibleBoundsIntersection(false, ref visible, "example.com"));
            Assert.Equal(Rect(50, 50, 100, 100), visible);
            // A tab item leaves the bounds alone; a page of a skipped domain is never validly visible.
            Assert.False(Find("Bounds tab", cacheRequest).SetVisibleBoundsIntersection(false, ref visible, "example.com"));
            Assert.True(Find("Bounds window", cacheRequest).SetVisibleBoundsIntersection(false, ref visible, "www.facebook.com"));
            Assert.Equal(Rect(50, 50, 100, 100), visible);
            var disjoint = Rect(300, 300, 400, 400);
            Assert.True(Find("Bounds window", cacheRequest).SetVisibleBoundsIntersection(false, ref disjoint, "example.com"));
            UiDesktop.Root.Remove(window);
        }
    }
}
