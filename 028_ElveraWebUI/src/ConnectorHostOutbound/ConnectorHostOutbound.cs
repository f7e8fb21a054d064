/*
 * Declares the outbound side's enums and the IConnectorHostOutbound interface. The interface mixes
 * three calls that return values (Echo, Handshake and ShowCard) with result-less notifications
 * about documents, application contexts, extension activation, revision state and hiding cards.
 * Echo and Cancel have exactly the same signatures as on IConnectorHostInbound, so a class
 * implementing both interfaces can satisfy each with a single public method.
 */
namespace Elvera.WebUI.ConnectorHostOutbound;

/// <summary>
/// Each member name copies its wire string with only the first letter capitalised, so the
/// underscores stay; for example, Touchtypist_unified_pipeline is "touchtypist_unified_pipeline".
/// </summary>
public enum CAPIFeature
{
    [System.Runtime.Serialization.EnumMember(Value = "alerts_changes")]
    Alerts_changes,
    [System.Runtime.Serialization.EnumMember(Value = "alerts_update")]
    Alerts_update,
    [System.Runtime.Serialization.EnumMember(Value = "alternative_deletes_card")]
    Alternative_deletes_card,
    [System.Runtime.Serialization.EnumMember(Value = "auto_apply")]
    Auto_apply,
    [System.Runtime.Serialization.EnumMember(Value = "citations")]
    Citations,
    [System.Runtime.Serialization.EnumMember(Value = "citation_detection_card")]
    Citation_detection_card,
    [System.Runtime.Serialization.EnumMember(Value = "citation_gap")]
    Citation_gap,
    [System.Runtime.Serialization.EnumMember(Value = "debug_info")]
    Debug_info,
    [System.Runtime.Serialization.EnumMember(Value = "demo_text_free_premium_alerts")]
    Demo_text_free_premium_alerts,
    [System.Runtime.Serialization.EnumMember(Value = "drilldown_card")]
    Drilldown_card,
    [System.Runtime.Serialization.EnumMember(Value = "enclosing_highlight")]
    Enclosing_highlight,
    [System.Runtime.Serialization.EnumMember(Value = "ethical_ai_card")]
    Ethical_ai_card,
    [System.Runtime.Serialization.EnumMember(Value = "focus_highlight")]
    Focus_highlight,
    [System.Runtime.Serialization.EnumMember(Value = "full_sentence_rewrite_card")]
    Full_sentence_rewrite_card,
    [System.Runtime.Serialization.EnumMember(Value = "g_debugger")]
    G_debugger,
    [System.Runtime.Serialization.EnumMember(Value = "g2_assistant_conversation_model_v2")]
    G2_assistant_conversation_model_v2,
    [System.Runtime.Serialization.EnumMember(Value = "g2_ui")]
    G2_ui,
    [System.Runtime.Serialization.EnumMember(Value = "graceful_reconnect")]
    Graceful_reconnect,
    [System.Runtime.Serialization.EnumMember(Value = "ideas_gallery_link")]
    Ideas_gallery_link,
    [System.Runtime.Serialization.EnumMember(Value = "knowledge_hub")]
    Knowledge_hub,
    [System.Runtime.Serialization.EnumMember(Value = "knowledge_hub_suggested_terms")]
    Knowledge_hub_suggested_terms,
    [System.Runtime.Serialization.EnumMember(Value = "main_start_highlight")]
    Main_start_highlight,
    [System.Runtime.Serialization.EnumMember(Value = "mute_quoted_alerts")]
    Mute_quoted_alerts,
    [System.Runtime.Serialization.EnumMember(Value = "plagiarism_alerts_update")]
    Plagiarism_alerts_update,
    [System.Runtime.Serialization.EnumMember(Value = "priority_alerts_view")]
    Priority_alerts_view,
    [System.Runtime.Serialization.EnumMember(Value = "realtime_proofit")]
    Realtime_proofit,
    [System.Runtime.Serialization.EnumMember(Value = "reconnect")]
    Reconnect,
    [System.Runtime.Serialization.EnumMember(Value = "formatting")]
    Formatting,
    [System.Runtime.Serialization.EnumMember(Value = "set_goals_link")]
    Set_goals_link,
    [System.Runtime.Serialization.EnumMember(Value = "smart_phrases")]
    Smart_phrases,
    [System.Runtime.Serialization.EnumMember(Value = "suggested_snippets")]
    Suggested_snippets,
    [System.Runtime.Serialization.EnumMember(Value = "super_alerts")]
    Super_alerts,
    [System.Runtime.Serialization.EnumMember(Value = "text_info")]
    Text_info,
    [System.Runtime.Serialization.EnumMember(Value = "tone_cards")]
    Tone_cards,
    [System.Runtime.Serialization.EnumMember(Value = "tone_slider_card")]
    Tone_slider_card,
    [System.Runtime.Serialization.EnumMember(Value = "transform_with_button_card")]
    Transform_with_button_card,
    [System.Runtime.Serialization.EnumMember(Value = "turn_to_list_card")]
    Turn_to_list_card,
    [System.Runtime.Serialization.EnumMember(Value = "user_mutes")]
    User_mutes,
    [System.Runtime.Serialization.EnumMember(Value = "vbar_alerts")]
    Vbar_alerts,
    [System.Runtime.Serialization.EnumMember(Value = "vbars_signaling_calliope")]
    Vbars_signaling_calliope,
    [System.Runtime.Serialization.EnumMember(Value = "vox_check")]
    Vox_check,
    [System.Runtime.Serialization.EnumMember(Value = "touchtypist")]
    Touchtypist,
    [System.Runtime.Serialization.EnumMember(Value = "touchtypist_unified_pipeline")]
    Touchtypist_unified_pipeline,
    [System.Runtime.Serialization.EnumMember(Value = "touchtypist_precision_pipeline")]
    Touchtypist_precision_pipeline,
    [System.Runtime.Serialization.EnumMember(Value = "touchtypist_recall_pipeline")]
    Touchtypist_recall_pipeline,
    /// <summary>
    /// As the last member, this one has the highest implicit number. Adding new features after it
    /// keeps every existing numeric value unchanged.
    /// </summary>
    [System.Runtime.Serialization.EnumMember(Value = "locked_ui_debounced_unlock_on_focus")]
    Locked_ui_debounced_unlock_on_focus,
}

/// <summary>
/// Unlike the other enums here, these wire strings are PascalCase and match the member names
/// exactly, for example "DocumentTextReflow".
/// </summary>
public enum DocumentGeometryChangeReason
{
    [System.Runtime.Serialization.EnumMember(Value = "WindowFrameChanged")]
    WindowFrameChanged,
    [System.Runtime.Serialization.EnumMember(Value = "ViewportFrameChanged")]
    ViewportFrameChanged,
    [System.Runtime.Serialization.EnumMember(Value = "DocumentFrameChanged")]
    DocumentFrameChanged,
    [System.Runtime.Serialization.EnumMember(Value = "DocumentFrameScrolled")]
    DocumentFrameScrolled,
    [System.Runtime.Serialization.EnumMember(Value = "DocumentTextReflow")]
    DocumentTextReflow,
}

/// <summary>
/// Notch comes first and so is 0, which means a default-initialised value reads as Notch, not
/// Inactive.
/// </summary>
public enum ExtensionActivationState
{
    [System.Runtime.Serialization.EnumMember(Value = "notch")]
    Notch,
    [System.Runtime.Serialization.EnumMember(Value = "sidebar")]
    Sidebar,
    [System.Runtime.Serialization.EnumMember(Value = "inactive")]
    Inactive,
}

public interface IConnectorHostOutbound
{
    System.Threading.Tasks.Task<string> Echo(string request);
    System.Threading.Tasks.Task Cancel(Elvera.WebUI.ConnectorHostShared.CancelRequest request);
    System.Threading.Tasks.Task<HandshakeResponse> Handshake(HandshakeRequest request);
    /// <summary>
    /// This is the only parameter in these interfaces that is nullable. Nullable requires
    /// DocumentDidFocusRequest to be a struct, and a caller may pass null. Reading Value when
    /// HasValue is false throws InvalidOperationException, so implementations should check HasValue
    /// first.
    /// </summary>
    System.Threading.Tasks.Task DocumentDidFocus(System.Nullable<DocumentDidFocusRequest> request);
    System.Threading.Tasks.Task DocumentDidDestroy(DocumentDidDestroyRequest request);
    /// <summary>
    /// Geometry updates arrive as a separate WillChange call and DidChange call, each with its own
    /// request type. The DocumentGeometryChangeReason enum above lists causes such as frame
    /// changes, scrolling and text reflow.
    /// </summary>
    System.Threading.Tasks.Task DocumentGeometryWillChange(DocumentGeometryWillChangeRequest request);
    System.Threading.Tasks.Task DocumentGeometryDidChange(DocumentGeometryDidChangeRequest request);
    System.Threading.Tasks.Task DocumentTextDidChange(DocumentTextDidChangeRequest request);
    System.Threading.Tasks.Task DocumentSelectedTextRangesDidChange(DocumentSelectedTextRangesDidChangeRequest request);
    System.Threading.Tasks.Task ApplicationContextDidCreate(ApplicationContextDidCreateRequest request);
    System.Threading.Tasks.Task ApplicationContextDidFocus(ApplicationContextDidFocusRequest request);
    System.Threading.Tasks.Task ApplicationContextDidChange(ApplicationContextDidChangeRequest request);
    System.Threading.Tasks.Task ApplicationContextDidDestroy(ApplicationContextDidDestroyRequest request);
    System.Threading.Tasks.Task ApplicationContextSelectedTextDidChange(ApplicationContextSelectedTextDidChangeRequest request);
    System.Threading.Tasks.Task ExtensionDidActivate(ExtensionDidActivateRequest request);
    System.Threading.Tasks.Task DocumentRevisionStateDidChange(DocumentRevisionStateDidChangeRequest request);
    /// <summary>
    /// ShowCard is the only card call that returns a value, a ShowCardResponse; HideCard reports
    /// only completion.
    /// </summary>
    System.Threading.Tasks.Task<ShowCardResponse> ShowCard(ShowCardRequest request);
    System.Threading.Tasks.Task HideCard(HideCardRequest request);
}
