/*
 * Defines a fixed set of typography tokens as static classes. Each class pairs a token name string
 * with a font size, a WPF FontWeight and a line height. Every property is an expression-bodied
 * getter that returns a constant, so callers read values directly with no setup, no call order and
 * no shared state.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography;

/// <summary>
/// Heading levels 1 through 4 shrink in size from 28 to 24, 20 and 16, and all stay bold; their
/// line heights run 32, 32, 24 and 24.
/// </summary>
public static class HeadingLevel1
{
    public static string TokenName => "gds-token-typoraphy-heading-level-1";
    public static double FontSize => 28;
    public static FontWeight FontWeight => FontWeights.Bold;
    public static double LineHeight => 32;
}

public static class HeadingLevel2
{
    public static string TokenName => "gds-token-typoraphy-heading-level-2";
    public static double FontSize => 24;
    public static FontWeight FontWeight => FontWeights.Bold;
    public static double LineHeight => 32;
}

public static class HeadingLevel3
{
    public static string TokenName => "gds-token-typoraphy-heading-level-3";
    public static double FontSize => 20;
    public static FontWeight FontWeight => FontWeights.Bold;
    public static double LineHeight => 24;
}

public static class HeadingLevel4
{
    public static string TokenName => "gds-token-typoraphy-heading-level-4";
    public static double FontSize => 16;
    public static FontWeight FontWeight => FontWeights.Bold;
    public static double LineHeight => 24;
}

/// <summary>
/// Subheading has the smallest size in the set, 10, below Small's 12, and uses normal weight.
/// </summary>
public static class Subheading
{
    public static string TokenName => "gds-token-typoraphy-subheading";
    public static double FontSize => 10;
    public static FontWeight FontWeight => FontWeights.Normal;
    public static double LineHeight => 16;
}

public static class Paper
{
    public static string TokenName => "gds-token-typoraphy-paper";
    public static double FontSize => 17;
    public static FontWeight FontWeight => FontWeights.Normal;
    public static double LineHeight => 32;
}

/// <summary>
/// Body and Small keep line height at 1.5 times font size: 14 gives 21, and 12 gives 18.
/// </summary>
public static class Body
{
    public static string TokenName => "gds-token-typoraphy-body";
    public static double FontSize => 14;
    public static FontWeight FontWeight => FontWeights.Normal;
    public static double LineHeight => 21;
}

public static class Small
{
    public static string TokenName => "gds-token-typoraphy-small";
    public static double FontSize => 12;
    public static FontWeight FontWeight => FontWeights.Normal;
    public static double LineHeight => 18;
}

/// <summary>
/// Button shares Body's size of 14 but is bold, with a line height of 32.
/// </summary>
public static class Button
{
    public static string TokenName => "gds-token-typoraphy-button";
    public static double FontSize => 14;
    public static FontWeight FontWeight => FontWeights.Bold;
    public static double LineHeight => 32;
}
