using System;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.Services.CheetahService.WebView
{
    /// <summary>
    /// The entry point as the two versions of the start message name it: the first version knows
    /// the entry points up to push rewrite, the second all of them.
    /// </summary>
    public static class CheetahEntryPointHelper
    {
        public static bool ShouldSpecifyEntryPointV1(CheetahEntryPoint entryPoint) =>
            entryPoint != CheetahEntryPoint.AppActionDeeplink && entryPoint != CheetahEntryPoint.Compliance;

        public static GOSCheetahTypes.CheetahEntryPoint ToGosCheetahEntryPointV1(CheetahEntryPoint entryPoint) =>
            entryPoint switch
            {
                CheetahEntryPoint.Ideation => GOSCheetahTypes.CheetahEntryPoint.Ideation,
                CheetahEntryPoint.QuickReply => GOSCheetahTypes.CheetahEntryPoint.QuickReply,
                CheetahEntryPoint.QuickRewrite => GOSCheetahTypes.CheetahEntryPoint.QuickRewrite,
                CheetahEntryPoint.Rewrite => GOSCheetahTypes.CheetahEntryPoint.Rewrite,
                CheetahEntryPoint.PushRewrite => GOSCheetahTypes.CheetahEntryPoint.PushRewrite,
                _ => throw new ArgumentException($"{entryPoint} has no first-version entry point", nameof(entryPoint))
            };

        public static GOSCheetahTypes.CheetahEntryPointV2 ToGosCheetahEntryPointV2(CheetahEntryPoint entryPoint) =>
            entryPoint switch
            {
                CheetahEntryPoint.Ideation => GOSCheetahTypes.CheetahEntryPointV2.Ideation,
                CheetahEntryPoint.QuickReply => GOSCheetahTypes.CheetahEntryPointV2.QuickReply,
                CheetahEntryPoint.QuickRewrite => GOSCheetahTypes.CheetahEntryPointV2.QuickRewrite,
                CheetahEntryPoint.Rewrite => GOSCheetahTypes.CheetahEntryPointV2.Rewrite,
                CheetahEntryPoint.PushRewrite => GOSCheetahTypes.CheetahEntryPointV2.PushRewrite,
                CheetahEntryPoint.AppActionDeeplink => GOSCheetahTypes.CheetahEntryPointV2.AppActionDeeplink,
                _ => GOSCheetahTypes.CheetahEntryPointV2.Compliance
            };
    }
}
