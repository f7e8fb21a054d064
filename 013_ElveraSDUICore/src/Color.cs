/*
 * Fixed palette of 56 color tokens in seven families (blue, cyan, green, neutral, purple, red,
 * yellow), each with numbered steps; the attached converter writes them as strings such as
 * "core-blue-10". The step sets differ: only neutral has a 0 step, green runs to 70, yellow to 80
 * and neutral to 90, while blue, cyan, purple and red stop at 60.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(ColorJsonConverter))]
    public enum Color
    {
        CoreBlue1,
        CoreBlue10,
        CoreBlue20,
        CoreBlue30,
        CoreBlue40,
        CoreBlue50,
        CoreBlue60,
        CoreCyan1,
        CoreCyan10,
        CoreCyan20,
        CoreCyan30,
        CoreCyan40,
        CoreCyan50,
        CoreCyan60,
        CoreGreen1,
        CoreGreen10,
        CoreGreen20,
        CoreGreen30,
        CoreGreen40,
        CoreGreen50,
        CoreGreen60,
        CoreGreen70,
        CoreNeutral0,
        CoreNeutral1,
        CoreNeutral10,
        CoreNeutral20,
        CoreNeutral30,
        CoreNeutral40,
        CoreNeutral50,
        CoreNeutral60,
        CoreNeutral70,
        CoreNeutral80,
        CoreNeutral90,
        CorePurple1,
        CorePurple10,
        CorePurple20,
        CorePurple30,
        CorePurple40,
        CorePurple50,
        CorePurple60,
        CoreRed1,
        CoreRed10,
        CoreRed20,
        CoreRed30,
        CoreRed40,
        CoreRed50,
        CoreRed60,
        CoreYellow1,
        CoreYellow10,
        CoreYellow20,
        CoreYellow30,
        CoreYellow40,
        CoreYellow50,
        CoreYellow60,
        CoreYellow70,
        CoreYellow80,
    }
}
