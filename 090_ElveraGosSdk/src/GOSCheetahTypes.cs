using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSCheetahTypes
    {
        /// <summary>
        /// The deep link of the app action that started the assistant.
        /// </summary>
        public class AppActionDeeplink
        {
            public AppActionDeeplink(string url)
            {
                Url = url;
            }

            public string Url { get; private set; }
        }

        /// <summary>
        /// Carries no fields that a caller in this tree sets.
        /// </summary>
        public class CheetahPushRewriteInfo
        {
            public CheetahPushRewriteInfo()
            {
            }
        }

        public class CheetahOuterContextItem
        {
            public CheetahOuterContextItem(string? title, string text, Option<IDictionary<string, string[]>> people)
            {
                Title = title;
                Text = text;
                People = people;
            }

            public string? Title { get; private set; }

            public string Text { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<IDictionary<string, string[]>> People { get; private set; }
        }

        /// <summary>
        /// The text around the selection: its title, the people in it and sibling items.
        /// </summary>
        public class CheetahOuterContext
        {
            public CheetahOuterContext(string? title, Option<IDictionary<string, string[]>> people, CheetahOuterContextItem[] items)
            {
                Title = title;
                People = people;
                Items = items;
            }

            public string? Title { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<IDictionary<string, string[]>> People { get; private set; }

            public CheetahOuterContextItem[] Items { get; private set; }
        }

        public class Theme
        {
            public Theme(bool flatUI, LogoVersion logoVersion)
            {
                FlatUI = flatUI;
                LogoVersion = logoVersion;
            }

            public bool FlatUI { get; private set; }

            public LogoVersion LogoVersion { get; private set; }
        }

        /// <summary>
        /// Everything the assistant applet needs to start on a selection.
        /// </summary>
        public class CheetahStartInfo
        {
            public CheetahStartInfo(CheetahEntryPoint entryPointV1, CheetahEntryPointV2 entryPointV2, Option<AppActionDeeplink> deeplink, GOSSharedTypes.TextRange range, string text, Option<CheetahOuterContext> outerContext, Option<CheetahPushRewriteInfo> pushRewriteInfo, AssistantMode assistantMode, RevisionModeView defaultRevisionModeView, Theme theme, bool partialPageModeEnabled, bool showPartialModeNotification)
            {
                EntryPointV1 = entryPointV1;
                EntryPointV2 = entryPointV2;
                Deeplink = deeplink;
                Range = range;
                Text = text;
                OuterContext = outerContext;
                PushRewriteInfo = pushRewriteInfo;
                AssistantMode = assistantMode;
                DefaultRevisionModeView = defaultRevisionModeView;
                Theme = theme;
                PartialPageModeEnabled = partialPageModeEnabled;
                ShowPartialModeNotification = showPartialModeNotification;
            }

            public CheetahEntryPoint EntryPointV1 { get; private set; }

            public CheetahEntryPointV2 EntryPointV2 { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<AppActionDeeplink> Deeplink { get; private set; }

            public GOSSharedTypes.TextRange Range { get; private set; }

            public string Text { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<CheetahOuterContext> OuterContext { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<CheetahPushRewriteInfo> PushRewriteInfo { get; private set; }

            public AssistantMode AssistantMode { get; private set; }

            public RevisionModeView DefaultRevisionModeView { get; private set; }

            public Theme Theme { get; private set; }

            public bool PartialPageModeEnabled { get; private set; }

            public bool ShowPartialModeNotification { get; private set; }
        }
    }
}
