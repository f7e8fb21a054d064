/*
 * Bundles a native worker thread with a UI Automation client so callers can pass both as one
 * IAutomationContext, and keeps a process-wide table mapping UI Automation pattern interface types
 * to their numeric pattern ids. The table starts with four patterns and can be edited through the
 * static setter, while WrapStatic builds an instance from the references held by
 * AutomationContext.
 */
using Elvera.Desktop.Attachment.UIAutomation.Common;

namespace Elvera.Desktop.Attachment.UIAutomation {
    using System;
    using System.Collections.Generic;
    using UIAutomationClient;
    using Utils.NativeWorkerThread;

    public class AutomationContextInstance : IAutomationContext {
        /// <summary>
        /// Static and mutable, so every caller sees edits made through
        /// SetPatternIdentifierCacheability.
        /// </summary>
        public static readonly Dictionary<Type, int> PatternIdentifiers = new Dictionary<Type, int> {
            {typeof(IUIAutomationTextPattern), UIA_PatternIds.UIA_TextPatternId},
            {typeof(IUIAutomationTextPattern2), UIA_PatternIds.UIA_TextPattern2Id},
            {typeof(IUIAutomationScrollPattern), UIA_PatternIds.UIA_ScrollPatternId},
            {typeof(IUIAutomationValuePattern), UIA_PatternIds.UIA_ValuePatternId},
        };

        public static AutomationContextInstance WrapStatic() {
            return new AutomationContextInstance(AutomationContext.WorkerThread, AutomationContext.Client);
        }

        /// <summary>
        /// Sets whether a pattern shoule propagate passive caching.
        /// https://docs.microsoft.com/en-us/previous-versions/dotnet/framework/ui-automation/automation-element-caching-framework-overview
        /// https://docs.microsoft.com/en-us/previous-versions/dotnet/framework/ui-automation/more-about-element-properties
        /// </summary>
        /// <param name="type">Pattern type</param>
        /// <param name="identifier">Pattern identifier</param>
        /// <param name="shouldBeCached">True if the pattern should propagate passive caching</param>
        public static void SetPatternIdentifierCacheability(Type type, int identifier, bool shouldBeCached) {
            // Changes the table only when the request differs from current membership, because
            // calling Add for a type already present would make Dictionary.Add throw. As a result,
            // a true request for a present type keeps its old id and ignores the passed
            // identifier; for example, passing typeof(IUIAutomationScrollPattern) with true
            // changes nothing, while passing it with false removes the entry.
            bool containsKey = PatternIdentifiers.ContainsKey(type);
            if (containsKey && !shouldBeCached) {
                PatternIdentifiers.Remove(type);
            } else if (!containsKey && shouldBeCached) {
                PatternIdentifiers.Add(type, identifier);
            }
        }

        public AutomationContextInstance(IWorkerThread workerThread, IUIAutomation client) {
            WorkerThread = workerThread;
            Client = client;
        }

        public IWorkerThread WorkerThread { get; }
        
        public IUIAutomation Client { get; }
    }
}
