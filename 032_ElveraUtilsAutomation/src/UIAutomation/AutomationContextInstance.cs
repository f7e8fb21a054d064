/*
 * Exposes a worker thread and UI Automation client through IAutomationContext, either passed in or
 * taken from the static AutomationContext, plus a static table of pattern ids that callers can
 * change at run time.
 */
using System;
using System.Collections.Generic;
using UIAutomationClient;
using Elvera.Utils.NativeWorkerThread;

namespace Elvera.Utils.Automation.UIAutomation
{
    public class AutomationContextInstance: IAutomationContext
    {
        /// <summary>
        /// Reading the AutomationContext fields runs its static constructor if it has not run yet.
        /// </summary>
        public static AutomationContextInstance WrapStatic()
        {
            return new AutomationContextInstance(AutomationContext.WorkerThread, AutomationContext.Client);
        }

        /// <summary>
        /// A dictionary separate from AutomationContext.PatternIdentifiers, starting with four
        /// entries; SetPatternIdentifierCacheability changes only this one.
        /// </summary>
        public static readonly Dictionary<Type, int> PatternIdentifiers = new Dictionary<Type, int>()
        {
            { typeof(IUIAutomationTextPattern), UIA_PatternIds.UIA_TextPatternId },
            { typeof(IUIAutomationTextPattern2), UIA_PatternIds.UIA_TextPattern2Id },
            { typeof(IUIAutomationScrollPattern), UIA_PatternIds.UIA_ScrollPatternId },
            { typeof(IUIAutomationValuePattern), UIA_PatternIds.UIA_ValuePatternId }
        };

        /// <summary>
        /// Adds or removes the type so its presence matches shouldBeCached, doing nothing when it
        /// already does. When the type is present and shouldBeCached is true, the identifier
        /// argument is ignored and the stored id stays.
        /// </summary>
        public static void SetPatternIdentifierCacheability(Type type, int identifier, bool shouldBeCached)
        {
            bool isCached = PatternIdentifiers.ContainsKey(type);

            if (isCached && !shouldBeCached)
            {
                PatternIdentifiers.Remove(type);
            }
            else if (!isCached && shouldBeCached)
            {
                PatternIdentifiers.Add(type, identifier);
            }
        }


        public AutomationContextInstance(IWorkerThread workerThread, IUIAutomation client)
        {
            this.WorkerThread = workerThread;
            this.Client = client;
        }

        public IWorkerThread WorkerThread { get; }
        public IUIAutomation Client { get; }
    }
}
