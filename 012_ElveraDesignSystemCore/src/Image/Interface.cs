/*
 * Lists interface icon names as static string fields; each value is gds-icon-interface- followed
 * by the field name in lowercase with hyphens between words, so MoreVertical becomes
 * more-vertical. Many icons come in pairs where a Small field adds -small to its base name.
 * Because the fields are static but neither const nor readonly, an assignment anywhere changes the
 * value every later reader sees.
 */
namespace Elvera.DesignSystem.Core.Image
{
    public static class Interface
    {
        /// <summary>
        /// A suffixed variant always sits directly before its base field, as CheckmarkSmall
        /// precedes Checkmark and CollapseRight precedes Collapse.
        /// </summary>
        public static string Apps = "gds-icon-interface-apps";
        public static string Bell = "gds-icon-interface-bell";
        public static string Bold = "gds-icon-interface-bold";
        /// <summary>
        /// CheckmarkSmall differs from Checkmark only by the -small suffix; the same pairing holds
        /// for Close, Controls, Dictionary, Down, Download, Folder, Goals, Help and the other Small
        /// pairs below.
        /// </summary>
        public static string CheckmarkSmall = "gds-icon-interface-checkmark-small";
        public static string Checkmark = "gds-icon-interface-checkmark";
        public static string Clear = "gds-icon-interface-clear";
        public static string CloseSmall = "gds-icon-interface-close-small";
        public static string Close = "gds-icon-interface-close";
        public static string CollapseRight = "gds-icon-interface-collapse-right";
        public static string Collapse = "gds-icon-interface-collapse";
        /// <summary>
        /// Active and inactive states are separate names rather than a base plus suffix, so no
        /// plain ColorPicker field exists.
        /// </summary>
        public static string ColorPickerActive = "gds-icon-interface-color-picker-active";
        public static string ColorPickerInactive = "gds-icon-interface-color-picker-inactive";
        public static string ControlsSmall = "gds-icon-interface-controls-small";
        public static string Controls = "gds-icon-interface-controls";
        public static string Copy = "gds-icon-interface-copy";
        public static string Cut = "gds-icon-interface-cut";
        public static string DictionarySmall = "gds-icon-interface-dictionary-small";
        public static string Dictionary = "gds-icon-interface-dictionary";
        public static string Document = "gds-icon-interface-document";
        public static string Dot = "gds-icon-interface-dot";
        public static string DownSmall = "gds-icon-interface-down-small";
        public static string Down = "gds-icon-interface-down";
        public static string DownloadSmall = "gds-icon-interface-download-small";
        public static string Download = "gds-icon-interface-download";
        public static string Draggable = "gds-icon-interface-draggable";
        /// <summary>
        /// The three dropdown arrow names share the dropdown- prefix and are distinct from the Down
        /// and Right arrow names.
        /// </summary>
        public static string DropdownArrowDown = "gds-icon-interface-dropdown-arrow-down";
        public static string DropdownArrowRight = "gds-icon-interface-dropdown-arrow-right";
        public static string DropdownDoubleArrow = "gds-icon-interface-dropdown-double-arrow";
        public static string Edit = "gds-icon-interface-edit";
        public static string Expand = "gds-icon-interface-expand";
        public static string ExportXls = "gds-icon-interface-export-xls";
        public static string Feedback = "gds-icon-interface-feedback";
        public static string FolderMove = "gds-icon-interface-folder-move";
        public static string FolderRename = "gds-icon-interface-folder-rename";
        public static string FolderSmall = "gds-icon-interface-folder-small";
        public static string Folder = "gds-icon-interface-folder";
        public static string GoalsSmall = "gds-icon-interface-goals-small";
        public static string Goals = "gds-icon-interface-goals";
        /// <summary>
        /// A digit keeps a hyphen before it in the value: Heading1 maps to heading-1, and Sort2
        /// further down maps to sort-2.
        /// </summary>
        public static string Heading1 = "gds-icon-interface-heading-1";
        public static string Heading2 = "gds-icon-interface-heading-2";
        public static string HelpSmall = "gds-icon-interface-help-small";
        public static string Help = "gds-icon-interface-help";
        public static string Hide = "gds-icon-interface-hide";
        public static string Highlight = "gds-icon-interface-highlight";
        public static string Home = "gds-icon-interface-home";
        public static string IgnoreSmall = "gds-icon-interface-ignore-small";
        public static string Ignore = "gds-icon-interface-ignore";
        public static string Inbox = "gds-icon-interface-inbox";
        public static string Info = "gds-icon-interface-info";
        public static string InsightsSmall = "gds-icon-interface-insights-small";
        public static string Insights = "gds-icon-interface-insights";
        public static string Italic = "gds-icon-interface-italic";
        public static string KnowledgeHubSmall = "gds-icon-interface-knowledge-hub-small";
        public static string KnowledgeHub = "gds-icon-interface-knowledge-hub";
        public static string LeftSmall = "gds-icon-interface-left-small";
        public static string Left = "gds-icon-interface-left";
        /// <summary>
        /// Link and OuterLink are separate names; OuterLink maps to outer-link.
        /// </summary>
        public static string Link = "gds-icon-interface-link";
        public static string Lock = "gds-icon-interface-lock";
        public static string LogoutSmall = "gds-icon-interface-logout-small";
        public static string Logout = "gds-icon-interface-logout";
        public static string MenuExpandable = "gds-icon-interface-menu-expandable";
        public static string Money = "gds-icon-interface-money";
        public static string MoreSmall = "gds-icon-interface-more-small";
        /// <summary>
        /// MoreVertical has no small variant; only More has MoreSmall.
        /// </summary>
        public static string MoreVertical = "gds-icon-interface-more-vertical";
        public static string More = "gds-icon-interface-more";
        public static string Mute = "gds-icon-interface-mute";
        public static string NewSmall = "gds-icon-interface-new-small";
        public static string NewTeam = "gds-icon-interface-new-team";
        public static string New = "gds-icon-interface-new";
        public static string OrderedList = "gds-icon-interface-ordered-list";
        public static string OuterLink = "gds-icon-interface-outer-link";
        public static string Paste = "gds-icon-interface-paste";
        /// <summary>
        /// This Plagiarism yields gds-icon-interface-plagiarism, while Outcome.Plagiarism in the
        /// same namespace yields gds-icon-outcome-plagiarism, so the two fields are not
        /// interchangeable.
        /// </summary>
        public static string Plagiarism = "gds-icon-interface-plagiarism";
        public static string PremiumSmall = "gds-icon-interface-premium-small";
        public static string Premium = "gds-icon-interface-premium";
        public static string Print = "gds-icon-interface-print";
        public static string Proofreader = "gds-icon-interface-proofreader";
        public static string Redo = "gds-icon-interface-redo";
        public static string Reload = "gds-icon-interface-reload";
        public static string Remove = "gds-icon-interface-remove";
        public static string ReportSmall = "gds-icon-interface-report-small";
        public static string Report = "gds-icon-interface-report";
        public static string Restore = "gds-icon-interface-restore";
        public static string RightSmall = "gds-icon-interface-right-small";
        public static string Right = "gds-icon-interface-right";
        public static string Search = "gds-icon-interface-search";
        public static string Security = "gds-icon-interface-security";
        public static string SettingsSmall = "gds-icon-interface-settings-small";
        public static string Settings = "gds-icon-interface-settings";
        public static string Show = "gds-icon-interface-show";
        public static string Snooze = "gds-icon-interface-snooze";
        public static string Sort2 = "gds-icon-interface-sort-2";
        public static string Sort = "gds-icon-interface-sort";
        public static string Star = "gds-icon-interface-star";
        /// <summary>
        /// Styleguide maps to styleguide with no hyphen, unlike Outcome.StyleGuide, which maps to
        /// style-guide.
        /// </summary>
        public static string Styleguide = "gds-icon-interface-styleguide";
        public static string SuggestionsSettings = "gds-icon-interface-suggestions-settings";
        /// <summary>
        /// TextareaResize keeps textarea as one word in its value.
        /// </summary>
        public static string TextareaResize = "gds-icon-interface-textarea-resize";
        public static string ThumbDown = "gds-icon-interface-thumb-down";
        public static string ThumbUp = "gds-icon-interface-thumb-up";
        /// <summary>
        /// ToneDetector and ToneEmpty share only the tone- prefix; neither is a suffixed form of
        /// the other.
        /// </summary>
        public static string ToneDetector = "gds-icon-interface-tone-detector";
        public static string ToneEmpty = "gds-icon-interface-tone-empty";
        public static string TransformSmall = "gds-icon-interface-transform-small";
        public static string Transform = "gds-icon-interface-transform";
        public static string Underline = "gds-icon-interface-underline";
        public static string Undo = "gds-icon-interface-undo";
        public static string UnorderedList = "gds-icon-interface-unordered-list";
        public static string UpSmall = "gds-icon-interface-up-small";
        public static string Up = "gds-icon-interface-up";
        public static string UploadSmall = "gds-icon-interface-upload-small";
        public static string Upload = "gds-icon-interface-upload";
        /// <summary>
        /// User is the last entry and has no small variant.
        /// </summary>
        public static string User = "gds-icon-interface-user";
    }
}
