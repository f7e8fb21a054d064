/*
 * Maps the service's AssistantMode onto the GOS SDK's AssistantMode, so callers can convert with
 * an extension call.
 */
using System;
using Elvera.Desktop.Services.CheetahService.Models;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.Services.CheetahService.WebView {
  public static class CheetahAssistantModeHelper {
    /// <summary>
    /// Only GenAIOnly and RevisionOnly are mapped; any other value, including an undefined cast
    /// number, throws ArgumentException.
    /// </summary>
    public static GOSCheetahTypes.AssistantMode ToGosAssistantMode(this AssistantMode assistantMode) =>
      assistantMode switch
      {
        AssistantMode.GenAIOnly => GOSCheetahTypes.AssistantMode.GenAIOnly,
        AssistantMode.RevisionOnly => GOSCheetahTypes.AssistantMode.RevisionOnly,
        _ => throw new ArgumentException("Unexpected AssistantMode value", nameof(assistantMode))
      };
  }
}
