using System;
using System.Collections.Concurrent;
using System.Linq;
using Elvera.Utils.Automation.Accessible2;
using Elvera.Utils.Automation.Accessible2.Extensions;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using IAccessible2Lib;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;
using IAccessible = IAccessible2Lib.IAccessible;

namespace Elvera.Tests.Automation
{
    /// <summary>
    /// From a browser page's UI Automation element to its IAccessible2 object, up to the page's
    /// root, and down its tree (children through oleacc) to the editable element.
    /// </summary>
    public class Accessible2WalkTests
    {
        /// <summary>oleacc as the children provider calls it, served by the stand-in.</summary>
        private sealed class StandInOleacc : IAutomationNative
        {
            public IAccessible AccessibleObjectFromEvent(IntPtr hwnd, int dwObjectID, int dwChildID, out object pvarChild) =>
                throw new NotSupportedException();

            public object[] AccessibleChildren(IAccessible paccContainer, int iChildStart, int cChildren, out int pcObtained)
            {
                var children = new object[cChildren];
                Oleacc.AccessibleChildren(paccContainer, iChildStart, cChildren, children, out pcObtained);
                return children;
            }
        }

        private static UiNode Page(string name)
        {
            UiNode Ia2(int controlType, string attributes, string text = null) =>
                new UiNode(controlType, "", "") { Accessible2 = true, Attributes = attributes, Text = text };

            var window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, name, "Chrome_WidgetWin_1"));
            var document = window.Add(Ia2(UIA_ControlTypeIds.UIA_DocumentControlTypeId, "tag:#document;"));
            var form = document.Add(Ia2(UIA_ControlTypeIds.UIA_PaneControlTypeId, "tag:form;display:block;"));
            form.Add(Ia2(UIA_ControlTypeIds.UIA_PaneControlTypeId, "tag:p;", "Write here:"));
            form.Add(Ia2(UIA_ControlTypeIds.UIA_EditControlTypeId, @"tag:input;text-input-type:text;placeholder:a\;b;", "draft"));
            return window;
        }

        [Fact]
        public void Walk_from_a_page_element_finds_the_editable_element()
        {
            var window = Page("Walk - Browser");
            var context = AutomationContextInstance.WrapStatic();
            var start = context.Client.GetRootElement().FindFirst(TreeScope.TreeScope_Descendants,
                    context.Client.CreatePropertyCondition(UIA_PropertyIds.UIA_ValueValuePropertyId, "Write here:"))
                .GetCurrentPattern<IUIAutomationLegacyIAccessiblePattern>().GetIAccessible2("chrome.exe");
            Assert.Equal(new[] { "p", "form", "#document" }, start.EnumerateWithAncestors().Select(a => a.ParseAttributes()["tag"]));

            var found = new ConcurrentBag<IAccessible2>();
            new AccessibleTreeTraverser(new AccessibleChildrenProvider(new StandInOleacc()))
                .TraverseAsync(start.OldestAncestor(), a =>
                {
                    if (a.ParseAttributes().TryGetValue("tag", out var tag) && tag == "input")
                    {
                        found.Add(a);
                    }
                }).Wait(5000);

            var editable = Assert.Single(found);
            Assert.Equal("a;b", editable.ParseAttributes()["placeholder"]);
            Assert.Equal("form", editable.accParent is IAccessible2 parent ? parent.ParseAttributes()["tag"] : null);
            UiDesktop.Root.Remove(window);
        }

        [Fact]
        public void A_keyed_walk_runs_once_and_a_plain_window_has_no_IAccessible2()
        {
            var window = Page("Once - Browser");
            var context = AutomationContextInstance.WrapStatic();
            var windowElement = context.Client.GetRootElement().FindFirst(TreeScope.TreeScope_Children,
                context.Client.CreatePropertyCondition(UIA_PropertyIds.UIA_NamePropertyId, "Once - Browser"));
            Assert.Null(windowElement.GetCurrentPattern<IUIAutomationLegacyIAccessiblePattern>().GetIAccessible2("chrome.exe"));

            var document = windowElement.FindFirst(TreeScope.TreeScope_Children, context.Client.CreatePropertyCondition(
                    UIA_PropertyIds.UIA_ControlTypePropertyId, UIA_ControlTypeIds.UIA_DocumentControlTypeId))
                .GetCurrentPattern<IUIAutomationLegacyIAccessiblePattern>().GetIAccessible2("chrome.exe");
            var traverser = new AccessibleTreeTraverser(new AccessibleChildrenProvider(new StandInOleacc()));
            var visits = 0;
            traverser.TraverseOnceAsync(document, _ => visits++, "page 1").Wait(5000);
            traverser.TraverseOnceAsync(document, _ => visits++, "page 1").Wait(5000);
            Assert.Equal(4, visits);
            UiDesktop.Root.Remove(window);
        }
    }
}
