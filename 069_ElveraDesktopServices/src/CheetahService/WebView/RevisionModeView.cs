using System.Runtime.Serialization;

namespace Elvera.Desktop.Services.CheetahService.WebView
{
    /// <summary>
    /// Which view the assistant's revision mode opens in.
    /// </summary>
    public enum RevisionModeView
    {
        [EnumMember(Value = "shortForm")]
        ShortForm,
        [EnumMember(Value = "longForm")]
        LongForm
    }
}
