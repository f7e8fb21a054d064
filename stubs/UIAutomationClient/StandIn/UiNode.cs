// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// One element of the host's tree, as its application provides it: its properties, its text
    /// with a selection (the Text and Value patterns), its children, and its MSAA/IAccessible2
    /// view (object attributes and text attribute runs). Changes raise the events UI Automation
    /// raises for them.
    /// </summary>
    public sealed class UiNode
    {
        /// <summary>Width of one character and height of one line of the plain text layout.</summary>
        public const int CharWidth = 8;
        public const int LineHeight = 16;

        private static int lastId;
        private readonly List<UiNode> children = new List<UiNode>();
        private readonly List<(int Start, int End, string Attributes)> textRuns = new List<(int, int, string)>();
        private string name;
        private string text;
        private string value;
        private AccessibleObject accessible;

        public UiNode(int controlType, string name = "", string className = "")
        {
            ControlType = controlType;
            this.name = name;
            ClassName = className;
        }

        public int Id { get; } = Interlocked.Increment(ref lastId);

        public string Name
        {
            get => name;
            set
            {
                name = value;
                UiDesktop.RaisePropertyChanged(this, UIA_PropertyIds.UIA_NamePropertyId, value);
            }
        }

        public string ClassName { get; set; }

        public int ControlType { get; set; }

        public string HelpText { get; set; } = "";

        public string LocalizedControlType { get; set; } = "";

        public IntPtr NativeWindowHandle { get; set; }

        public int ProcessId { get; set; }

        /// <summary>Screen rectangle; the text is laid out from its top left corner.</summary>
        public tagRECT BoundingRectangle { get; set; }

        public UiNode Parent { get; private set; }

        public IReadOnlyList<UiNode> Children
        {
            get
            {
                lock (children)
                {
                    return children.ToArray();
                }
            }
        }

        /// <summary>
        /// The text of a text field or document (null: the element has no Text pattern). Setting it
        /// raises the text change and the value change; the selection is kept within it.
        /// </summary>
        public string Text
        {
            get => text;
            set
            {
                text = value;
                SelectionStart = Math.Min(SelectionStart, value?.Length ?? 0);
                SelectionEnd = Math.Min(SelectionEnd, value?.Length ?? 0);
                UiDesktop.RaiseAutomationEvent(this, UIA_EventIds.UIA_Text_TextChangedEventId);
                UiDesktop.RaisePropertyChanged(this, UIA_PropertyIds.UIA_ValueValuePropertyId, Value);
            }
        }

        /// <summary>The Value pattern's value: the text, unless set apart (an address, a URL).</summary>
        public string Value
        {
            get => value ?? text;
            set
            {
                this.value = value;
                UiDesktop.RaisePropertyChanged(this, UIA_PropertyIds.UIA_ValueValuePropertyId, value);
            }
        }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        /// <summary>Whether the application answers IAccessible2 (as a browser does).</summary>
        public bool Accessible2 { get; set; }

        /// <summary>IAccessible2 object attributes, "name:value;name:value".</summary>
        public string Attributes { get; set; } = "";

        /// <summary>Whether this element is in the desktop's tree.</summary>
        public bool IsInTree => this == UiDesktop.Root || (Parent?.IsInTree ?? false);

        public UiNode Add(UiNode child)
        {
            lock (children)
            {
                children.Add(child);
            }

            child.Parent = this;
            UiDesktop.RaiseStructureChanged(child, child, StructureChangeType.StructureChangeType_ChildAdded);
            return child;
        }

        public void Remove(UiNode child)
        {
            lock (children)
            {
                children.Remove(child);
            }

            child.Parent = null;
            UiDesktop.RaiseStructureChanged(this, child, StructureChangeType.StructureChangeType_ChildRemoved);
        }

        /// <summary>The user selects text (a zero length puts the caret).</summary>
        public void Select(int start, int length)
        {
            SelectionStart = Math.Max(0, Math.Min(start, text?.Length ?? 0));
            SelectionEnd = Math.Max(SelectionStart, Math.Min(start + length, text?.Length ?? 0));
        }

        /// <summary>The user types: the text replaces the selection and the caret follows it.</summary>
        public void Type(string typed)
        {
            var caret = SelectionStart + typed.Length;
            Text = (text ?? "").Substring(0, SelectionStart) + typed + (text ?? "").Substring(SelectionEnd);
            Select(caret, 0);
        }

        /// <summary>IAccessible2 text attributes of the characters start to end.</summary>
        public UiNode AddTextAttributes(int start, int end, string attributes)
        {
            textRuns.Add((start, end, attributes));
            return this;
        }

        internal AccessibleObject Accessible => accessible ??= new AccessibleObject(this);

        internal int[] RuntimeId => new[] { 42, Id };

        /// <summary>
        /// The attribute run holding offset; where no run holds it, the empty attributes of the
        /// gap between runs.
        /// </summary>
        internal string GetTextAttributes(int offset, out int start, out int end)
        {
            foreach (var run in textRuns)
            {
                if (offset >= run.Start && offset < run.End)
                {
                    start = run.Start;
                    end = run.End;
                    return run.Attributes;
                }
            }

            start = textRuns.Where(r => r.End <= offset).Select(r => r.End).DefaultIfEmpty(0).Max();
            end = textRuns.Where(r => r.Start > offset).Select(r => r.Start).DefaultIfEmpty(text?.Length ?? 0).Min();
            return "";
        }

        internal static bool IsKnownProperty(int propertyId) =>
            propertyId == UIA_PropertyIds.UIA_BoundingRectanglePropertyId
            || propertyId == UIA_PropertyIds.UIA_ProcessIdPropertyId
            || propertyId == UIA_PropertyIds.UIA_ControlTypePropertyId
            || propertyId == UIA_PropertyIds.UIA_LocalizedControlTypePropertyId
            || propertyId == UIA_PropertyIds.UIA_NamePropertyId
            || propertyId == UIA_PropertyIds.UIA_ClassNamePropertyId
            || propertyId == UIA_PropertyIds.UIA_HelpTextPropertyId
            || propertyId == UIA_PropertyIds.UIA_NativeWindowHandlePropertyId
            || propertyId == UIA_PropertyIds.UIA_ValueValuePropertyId;

        internal object GetPropertyValue(int propertyId)
        {
            switch (propertyId)
            {
                case UIA_PropertyIds.UIA_BoundingRectanglePropertyId: return BoundingRectangle;
                case UIA_PropertyIds.UIA_ProcessIdPropertyId: return ProcessId;
                case UIA_PropertyIds.UIA_ControlTypePropertyId: return ControlType;
                case UIA_PropertyIds.UIA_LocalizedControlTypePropertyId: return LocalizedControlType;
                case UIA_PropertyIds.UIA_NamePropertyId: return Name;
                case UIA_PropertyIds.UIA_ClassNamePropertyId: return ClassName;
                case UIA_PropertyIds.UIA_HelpTextPropertyId: return HelpText;
                case UIA_PropertyIds.UIA_NativeWindowHandlePropertyId: return NativeWindowHandle;
                case UIA_PropertyIds.UIA_ValueValuePropertyId: return Value ?? "";
                default: throw new ArgumentException($"Unknown property id {propertyId}", nameof(propertyId));
            }
        }

        internal static bool IsKnownPattern(int patternId) =>
            patternId == UIA_PatternIds.UIA_ValuePatternId
            || patternId == UIA_PatternIds.UIA_ScrollPatternId
            || patternId == UIA_PatternIds.UIA_TextPatternId
            || patternId == UIA_PatternIds.UIA_LegacyIAccessiblePatternId
            || patternId == UIA_PatternIds.UIA_TextPattern2Id;

        /// <summary>The pattern object, or null where this element does not support it.</summary>
        internal object GetPattern(int patternId)
        {
            switch (patternId)
            {
                case UIA_PatternIds.UIA_TextPatternId:
                case UIA_PatternIds.UIA_TextPattern2Id:
                    return text != null ? new TextPattern(this) : null;
                case UIA_PatternIds.UIA_ValuePatternId:
                    return Value != null ? new ValuePattern(this) : null;
                case UIA_PatternIds.UIA_LegacyIAccessiblePatternId:
                    return new LegacyIAccessiblePattern(this);
                case UIA_PatternIds.UIA_ScrollPatternId:
                    return null;
                default:
                    throw new ArgumentException($"Unknown pattern id {patternId}", nameof(patternId));
            }
        }

        public override string ToString() => $"{ClassName} \"{Name}\"";
    }
}
