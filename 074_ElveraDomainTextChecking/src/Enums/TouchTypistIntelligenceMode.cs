/*
 * Names the modes a trigger response can carry; each value is written and read as the upper-case
 * string in its EnumMember attribute, through the converter set on the enum.
 */
using System.Runtime.Serialization;
using Elvera.Common.Serialization.Json;
using Newtonsoft.Json;

namespace Elvera.Domain.TextChecking.Enums
{
  [JsonConverter(typeof(TolerantEnumConverter))]
  public enum TouchTypistIntelligenceMode
  {
    [EnumMember(Value = "GEC_GRIMOIRE_RECHECK")]
    GecGrimoireRecheck,

    [EnumMember(Value = "GEC_GRIMOIRE_T5_RECHECK")]
    GecGrimoireT5Recheck,

    [EnumMember(Value = "GEC_PROGRESSIVE_RECHECK")]
    GecProgressiveRecheck,

    [EnumMember(Value = "REWRITE")]
    Rewrite,

    [EnumMember(Value = "REWRITE_CHEETAH")]
    RewriteCheetah,
  }
}
