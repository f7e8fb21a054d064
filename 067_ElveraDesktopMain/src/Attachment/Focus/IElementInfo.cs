using System;
using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Desktop.Attachment.Focus
{
    /// <summary>
    /// What is known of a focused element of another application: its program, its page (for a
    /// browser) and where it stands in the automation tree.
    /// </summary>
    public interface IElementInfo
    {
        string ExecutableName { get; }

        /// <summary>
        /// The executable the element belongs to, with an embedded web view's host replaced by
        /// the program that hosts it.
        /// </summary>
        string DewebviewfiedExecutableName { get; }

        string ExecutableDescription { get; }

        Version ExecutableVersion { get; }

        string ElementName { get; }

        /// <summary>
        /// The element first, then each ancestor up to its top-level window.
        /// </summary>
        IReadOnlyList<AutomationPathItem> AutomationPath { get; }

        /// <summary>
        /// The page's domain in a browser; null elsewhere.
        /// </summary>
        string Domain { get; }

        string Url { get; }

        /// <summary>
        /// The name the settings and block list know the element's application by: the domain in
        /// a browser, the executable elsewhere.
        /// </summary>
        string Moniker { get; }

        /// <summary>
        /// The id of the add-in instance that edits the element, when one does.
        /// </summary>
        Option<string> PluginInstanceId { get; }
    }
}
