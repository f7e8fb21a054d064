/*
 * Converts Color members to and from JSON strings that spell the member name exactly, such as
 * "CoreRed40", unlike the camelCase strings the other converters use. Read takes one string token
 * and maps it through a string switch. Write maps each member back through a matching switch, so
 * anything Write produces Read turns back into the same member. The accepted names form seven
 * families (Blue, Cyan, Green, Neutral, Purple, Red and Yellow), fifty-six in all, and both
 * switches must gain or lose a name together.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ColorJsonConverter : JsonConverter<Color>
  {
    /// <summary>
    /// The token is read as a string first, so a number or object token fails inside the serializer
    /// before the switch. A JSON null gives a null string that matches no case. Matching is ordinal
    /// and case-sensitive: "coreRed40", or "CoreRed40" with a trailing space, throws.
    /// </summary>
    public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      var str = JsonSerializer.Deserialize<string>(ref reader, options);

      switch (str)
      {
        // Blue has seven names, suffix 1 and then 10 through 60 in steps of ten. Anything outside
        // that set, such as "CoreBlue70" or "CoreBlue5", falls to the default branch.
        case "CoreBlue1":
          return Color.CoreBlue1;

        case "CoreBlue10":
          return Color.CoreBlue10;

        case "CoreBlue20":
          return Color.CoreBlue20;

        case "CoreBlue30":
          return Color.CoreBlue30;

        case "CoreBlue40":
          return Color.CoreBlue40;

        case "CoreBlue50":
          return Color.CoreBlue50;

        case "CoreBlue60":
          return Color.CoreBlue60;

        // Cyan accepts exactly the same suffix set as Blue.
        case "CoreCyan1":
          return Color.CoreCyan1;

        case "CoreCyan10":
          return Color.CoreCyan10;

        case "CoreCyan20":
          return Color.CoreCyan20;

        case "CoreCyan30":
          return Color.CoreCyan30;

        case "CoreCyan40":
          return Color.CoreCyan40;

        case "CoreCyan50":
          return Color.CoreCyan50;

        case "CoreCyan60":
          return Color.CoreCyan60;

        // Green goes one step further than Blue, to 70, for eight names, so "CoreGreen80" is not
        // accepted.
        case "CoreGreen1":
          return Color.CoreGreen1;

        case "CoreGreen10":
          return Color.CoreGreen10;

        case "CoreGreen20":
          return Color.CoreGreen20;

        case "CoreGreen30":
          return Color.CoreGreen30;

        case "CoreGreen40":
          return Color.CoreGreen40;

        case "CoreGreen50":
          return Color.CoreGreen50;

        case "CoreGreen60":
          return Color.CoreGreen60;

        case "CoreGreen70":
          return Color.CoreGreen70;

        // Neutral is the only family with a 0 suffix and it runs to 90, giving eleven names: 0, 1,
        // then 10 through 90. "CoreNeutral0" and "CoreNeutral1" are separate members.
        case "CoreNeutral0":
          return Color.CoreNeutral0;

        case "CoreNeutral1":
          return Color.CoreNeutral1;

        case "CoreNeutral10":
          return Color.CoreNeutral10;

        case "CoreNeutral20":
          return Color.CoreNeutral20;

        case "CoreNeutral30":
          return Color.CoreNeutral30;

        case "CoreNeutral40":
          return Color.CoreNeutral40;

        case "CoreNeutral50":
          return Color.CoreNeutral50;

        case "CoreNeutral60":
          return Color.CoreNeutral60;

        case "CoreNeutral70":
          return Color.CoreNeutral70;

        case "CoreNeutral80":
          return Color.CoreNeutral80;

        case "CoreNeutral90":
          return Color.CoreNeutral90;

        // Purple also stops at 60, so "CorePurple70" throws even though Green accepts 70.
        case "CorePurple1":
          return Color.CorePurple1;

        case "CorePurple10":
          return Color.CorePurple10;

        case "CorePurple20":
          return Color.CorePurple20;

        case "CorePurple30":
          return Color.CorePurple30;

        case "CorePurple40":
          return Color.CorePurple40;

        case "CorePurple50":
          return Color.CorePurple50;

        case "CorePurple60":
          return Color.CorePurple60;

        // Red has the same seven suffixes as Blue, Cyan and Purple.
        case "CoreRed1":
          return Color.CoreRed1;

        case "CoreRed10":
          return Color.CoreRed10;

        case "CoreRed20":
          return Color.CoreRed20;

        case "CoreRed30":
          return Color.CoreRed30;

        case "CoreRed40":
          return Color.CoreRed40;

        case "CoreRed50":
          return Color.CoreRed50;

        case "CoreRed60":
          return Color.CoreRed60;

        // Yellow reaches 80, for nine names, the highest suffix of any family that starts at 1.
        case "CoreYellow1":
          return Color.CoreYellow1;

        case "CoreYellow10":
          return Color.CoreYellow10;

        case "CoreYellow20":
          return Color.CoreYellow20;

        case "CoreYellow30":
          return Color.CoreYellow30;

        case "CoreYellow40":
          return Color.CoreYellow40;

        case "CoreYellow50":
          return Color.CoreYellow50;

        case "CoreYellow60":
          return Color.CoreYellow60;

        case "CoreYellow70":
          return Color.CoreYellow70;

        case "CoreYellow80":
          return Color.CoreYellow80;

        // Any other string, including null, is rejected with ArgumentException naming the value; a
        // null shows as nothing after the colon. No fallback color is used.
        default:
          throw new ArgumentException($"Bad Color value: {str}");
      }
    }

    /// <summary>
    /// Writes the exact member name as a JSON string through the serializer with the caller's
    /// options. For example CoreYellow80 is written as "CoreYellow80" and reads back as
    /// CoreYellow80.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options)
    {
      switch (value)
      {
        // Families come in the same alphabetical order as in Read, so the two lists can be
        // compared side by side when a name is added.
        case Color.CoreBlue1:
          JsonSerializer.Serialize(writer, "CoreBlue1", options);
          break;

        case Color.CoreBlue10:
          JsonSerializer.Serialize(writer, "CoreBlue10", options);
          break;

        case Color.CoreBlue20:
          JsonSerializer.Serialize(writer, "CoreBlue20", options);
          break;

        case Color.CoreBlue30:
          JsonSerializer.Serialize(writer, "CoreBlue30", options);
          break;

        case Color.CoreBlue40:
          JsonSerializer.Serialize(writer, "CoreBlue40", options);
          break;

        case Color.CoreBlue50:
          JsonSerializer.Serialize(writer, "CoreBlue50", options);
          break;

        case Color.CoreBlue60:
          JsonSerializer.Serialize(writer, "CoreBlue60", options);
          break;

        case Color.CoreCyan1:
          JsonSerializer.Serialize(writer, "CoreCyan1", options);
          break;

        case Color.CoreCyan10:
          JsonSerializer.Serialize(writer, "CoreCyan10", options);
          break;

        case Color.CoreCyan20:
          JsonSerializer.Serialize(writer, "CoreCyan20", options);
          break;

        case Color.CoreCyan30:
          JsonSerializer.Serialize(writer, "CoreCyan30", options);
          break;

        case Color.CoreCyan40:
          JsonSerializer.Serialize(writer, "CoreCyan40", options);
          break;

        case Color.CoreCyan50:
          JsonSerializer.Serialize(writer, "CoreCyan50", options);
          break;

        case Color.CoreCyan60:
          JsonSerializer.Serialize(writer, "CoreCyan60", options);
          break;

        // Green writes eight names, one more than Blue and Cyan, ending at CoreGreen70.
        case Color.CoreGreen1:
          JsonSerializer.Serialize(writer, "CoreGreen1", options);
          break;

        case Color.CoreGreen10:
          JsonSerializer.Serialize(writer, "CoreGreen10", options);
          break;

        case Color.CoreGreen20:
          JsonSerializer.Serialize(writer, "CoreGreen20", options);
          break;

        case Color.CoreGreen30:
          JsonSerializer.Serialize(writer, "CoreGreen30", options);
          break;

        case Color.CoreGreen40:
          JsonSerializer.Serialize(writer, "CoreGreen40", options);
          break;

        case Color.CoreGreen50:
          JsonSerializer.Serialize(writer, "CoreGreen50", options);
          break;

        case Color.CoreGreen60:
          JsonSerializer.Serialize(writer, "CoreGreen60", options);
          break;

        case Color.CoreGreen70:
          JsonSerializer.Serialize(writer, "CoreGreen70", options);
          break;

        // This block writes all eleven Neutral names, including the 0 suffix that no other family
        // uses.
        case Color.CoreNeutral0:
          JsonSerializer.Serialize(writer, "CoreNeutral0", options);
          break;

        case Color.CoreNeutral1:
          JsonSerializer.Serialize(writer, "CoreNeutral1", options);
          break;

        case Color.CoreNeutral10:
          JsonSerializer.Serialize(writer, "CoreNeutral10", options);
          break;

        case Color.CoreNeutral20:
          JsonSerializer.Serialize(writer, "CoreNeutral20", options);
          break;

        case Color.CoreNeutral30:
          JsonSerializer.Serialize(writer, "CoreNeutral30", options);
          break;

        case Color.CoreNeutral40:
          JsonSerializer.Serialize(writer, "CoreNeutral40", options);
          break;

        case Color.CoreNeutral50:
          JsonSerializer.Serialize(writer, "CoreNeutral50", options);
          break;

        case Color.CoreNeutral60:
          JsonSerializer.Serialize(writer, "CoreNeutral60", options);
          break;

        case Color.CoreNeutral70:
          JsonSerializer.Serialize(writer, "CoreNeutral70", options);
          break;

        case Color.CoreNeutral80:
          JsonSerializer.Serialize(writer, "CoreNeutral80", options);
          break;

        case Color.CoreNeutral90:
          JsonSerializer.Serialize(writer, "CoreNeutral90", options);
          break;

        case Color.CorePurple1:
          JsonSerializer.Serialize(writer, "CorePurple1", options);
          break;

        case Color.CorePurple10:
          JsonSerializer.Serialize(writer, "CorePurple10", options);
          break;

        case Color.CorePurple20:
          JsonSerializer.Serialize(writer, "CorePurple20", options);
          break;

        case Color.CorePurple30:
          JsonSerializer.Serialize(writer, "CorePurple30", options);
          break;

        case Color.CorePurple40:
          JsonSerializer.Serialize(writer, "CorePurple40", options);
          break;

        case Color.CorePurple50:
          JsonSerializer.Serialize(writer, "CorePurple50", options);
          break;

        case Color.CorePurple60:
          JsonSerializer.Serialize(writer, "CorePurple60", options);
          break;

        case Color.CoreRed1:
          JsonSerializer.Serialize(writer, "CoreRed1", options);
          break;

        case Color.CoreRed10:
          JsonSerializer.Serialize(writer, "CoreRed10", options);
          break;

        case Color.CoreRed20:
          JsonSerializer.Serialize(writer, "CoreRed20", options);
          break;

        case Color.CoreRed30:
          JsonSerializer.Serialize(writer, "CoreRed30", options);
          break;

        case Color.CoreRed40:
          JsonSerializer.Serialize(writer, "CoreRed40", options);
          break;

        case Color.CoreRed50:
          JsonSerializer.Serialize(writer, "CoreRed50", options);
          break;

        case Color.CoreRed60:
          JsonSerializer.Serialize(writer, "CoreRed60", options);
          break;

        // Yellow closes the switch at CoreYellow80, the highest suffix in any family.
        case Color.CoreYellow1:
          JsonSerializer.Serialize(writer, "CoreYellow1", options);
          break;

        case Color.CoreYellow10:
          JsonSerializer.Serialize(writer, "CoreYellow10", options);
          break;

        case Color.CoreYellow20:
          JsonSerializer.Serialize(writer, "CoreYellow20", options);
          break;

        case Color.CoreYellow30:
          JsonSerializer.Serialize(writer, "CoreYellow30", options);
          break;

        case Color.CoreYellow40:
          JsonSerializer.Serialize(writer, "CoreYellow40", options);
          break;

        case Color.CoreYellow50:
          JsonSerializer.Serialize(writer, "CoreYellow50", options);
          break;

        case Color.CoreYellow60:
          JsonSerializer.Serialize(writer, "CoreYellow60", options);
          break;

        case Color.CoreYellow70:
          JsonSerializer.Serialize(writer, "CoreYellow70", options);
          break;

        case Color.CoreYellow80:
          JsonSerializer.Serialize(writer, "CoreYellow80", options);
          break;
      }
    }
  }
}
