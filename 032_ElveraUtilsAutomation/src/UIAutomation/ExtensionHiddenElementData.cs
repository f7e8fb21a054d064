/*
 * Deserialized JSON payload with camelCase keys ("mode", "isActive"); a missing "mode" leaves Mode
 * null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Elvera.Utils.Automation.UIAutomation
{
  [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
  public class ExtensionHiddenElementData
  {
    public ExtensionMode? Mode;
    public bool IsActive;
  }
}
